/*
 * Translates presses on the on-screen control buttons into input for the selected car. Each button
 * carries this script, and its GameObject name picks the action. Race and Break call Verticle with
 * 1 or -1, and Left and Right call Horizontal with -1 or 1. Releasing a button sets that value
 * back to 0, and Nitro does nothing.
 */
using UnityEngine;

namespace UnitySampleAssets.Vehicles.Car
{
    public class InputButtons : MonoBehaviour
    {
        public GameManager GM;
        CarUserControl car;
        float h, v;
        public ParticleManagement PM;
        bool StartParticle = true;
        bool once = true;

        // Use this for initialization
        void Start()
        {
            // The car is looked up only once, from GameManager's SelectedCar index, so its child
            // named Car must hold a CarUserControl.
            car = GM.GetActiveCar().transform.FindChild("Car").GetComponent<CarUserControl>();
        }

        // Update is called once per frame
        void Update()
        {

        }
        void OnPress(bool isDown)
        {
            switch (transform.name)
            {
                case "Race":
                    if (isDown)
                        car.Verticle(1);
                    else
                        car.Verticle(0);
                    break;
                case "Break":
                    if (isDown)
                    {
                        // once lets the particle call run a single time per press, and release
                        // sets it back.
                        if (once)
                        {
                            once = false;
                            // Braking passes false to BrakeParticles, while steering passes true.
                            PM.BrakeParticles(false);
                        }
                        car.Verticle(-1);
                    }
                    else
                    {
                        once = true;
                        car.Verticle(0);
                    }
                    break;
                case "Left":
                    if (isDown)
                    {
                        if (once)
                        {
                            once = false;
                            PM.BrakeParticles(true);
                        }
                        car.Horizontal(-1);
                    }
                    else
                    {
                        once = true;
                        car.Horizontal(0);
                    }
                    break;
                case "Right":
                    if (isDown)
                    {
                        if (once)
                        {
                            once = false;
                            PM.BrakeParticles(true);
                        }
                        car.Horizontal(1);
                    }
                    else
                    {
                        once = true;
                        car.Horizontal(0);
                    }
                    break;
                case "Nitro":
                    break;
            }
        }

        public void CameraInput()
        {

        }
    }
}
