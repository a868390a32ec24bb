using UnityEngine;

namespace UnitySampleAssets.Vehicles.Car
{
    /// <summary>
    /// Keeps the touch buttons' input and drives the car through its Rigidbody every frame. A kinematic
    /// car (countdown, pause, lost game) stays still and loses its speed.
    /// </summary>
    public class CarUserControl : MonoBehaviour
    {
        public float Acceleration = 8;
        public float TopSpeed = 20;
        // Degrees a second at top speed; the car turns in proportion to its speed, and the other way
        // when reversing.
        public float TurnSpeed = 60;
        float h, v, speed;

        /// <summary>
        /// 1 races, -1 brakes and then reverses, 0 lets the car roll on.
        /// </summary>
        public void Verticle(float value)
        {
            v = value;
        }

        /// <summary>
        /// -1 steers left, 1 right and 0 straight.
        /// </summary>
        public void Horizontal(float value)
        {
            h = value;
        }

        void Update()
        {
            if (rigidbody.isKinematic)
            {
                speed = 0;
                return;
            }
            speed = Mathf.Clamp(speed + v * Acceleration * Time.deltaTime, -TopSpeed / 2, TopSpeed);
            Vector3 angles = transform.localEulerAngles;
            angles.y += h * TurnSpeed * Time.deltaTime * speed / TopSpeed;
            transform.localEulerAngles = angles;
            rigidbody.velocity = transform.forward * speed;
        }
    }
}
