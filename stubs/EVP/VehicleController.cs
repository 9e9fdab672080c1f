// Stand-in for the EVP vehicle physics asset's vehicle controller: keeps the steer and throttle
// inputs and the top speed, and drives its transform straight by them in FixedUpdate.
using System;
using UnityEngine;

namespace EVP
{
    public partial class VehicleController : MonoBehaviour
    {
        /// <summary>Top speed forward, in m/s.</summary>
        public float maxSpeedForward = 27.78f;
        /// <summary>Inputs: steer -1 (left) to 1 (right), throttle -1 (reverse) to 1.</summary>
        public float steerInput, throttleInput;

        /// <summary>Top speed in reverse (m/s), speed gained per second at full throttle, and turn
        /// rate in degrees per second at full steer while moving.</summary>
        const float maxSpeedReverse = 12f, acceleration = 8f, turnRate = 60f;
        /// <summary>Current signed speed along the car's forward axis, in m/s.</summary>
        float speed;

        void FixedUpdate()
        {
            float dt = Time.deltaTime;
            float throttle = Mathf.Clamp(throttleInput, -1f, 1f);

            speed += throttle * acceleration * dt;
            if (throttle == 0)
            {
                float slow = acceleration * 0.25f * dt;
                speed = Math.Abs(speed) <= slow ? 0 : speed - Math.Sign(speed) * slow;
            }
            speed = Mathf.Clamp(speed, -maxSpeedReverse, Math.Abs(maxSpeedForward));
            if (speed == 0) return;

            transform.Rotate(0f, Mathf.Clamp(steerInput, -1f, 1f) * turnRate * dt * Math.Sign(speed), 0f);
            transform.position += transform.forward * (speed * dt);
        }
    }
}
