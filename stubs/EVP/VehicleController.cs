// Stand-in for the EVP vehicle physics asset's vehicle controller: keeps the driving inputs and
// speed limits, and drives its transform straight by the throttle and steer inputs in FixedUpdate.
using System;
using UnityEngine;

namespace EVP
{
    public partial class VehicleController : MonoBehaviour
    {
        /// <summary>Top speed forward and in reverse, in m/s.</summary>
        public float maxSpeedForward = 27.78f, maxSpeedReverse = 12f;
        /// <summary>Speed gained per second at full throttle, and lost per second at full brake.</summary>
        public float acceleration = 8f, braking = 16f;
        /// <summary>Turn rate in degrees per second at full steer while moving.</summary>
        public float turnRate = 60f;

        /// <summary>Inputs: steer -1 (left) to 1 (right), throttle -1 (reverse) to 1, brake and handbrake 0 to 1.</summary>
        public float steerInput, throttleInput, brakeInput, handbrakeInput;

        /// <summary>Current signed speed along the car's forward axis, in m/s.</summary>
        public float speed { get; private set; }

        void FixedUpdate()
        {
            float dt = Time.deltaTime;
            float throttle = Mathf.Clamp(throttleInput, -1f, 1f);
            float brake = Mathf.Clamp01(Math.Max(brakeInput, handbrakeInput));

            speed += throttle * acceleration * dt;
            if (brake > 0 || throttle == 0)
            {
                float slow = (brake > 0 ? brake * braking : acceleration * 0.25f) * dt;
                speed = Math.Abs(speed) <= slow ? 0 : speed - Math.Sign(speed) * slow;
            }
            speed = Mathf.Clamp(speed, -Math.Abs(maxSpeedReverse), Math.Abs(maxSpeedForward));
            if (speed == 0) return;

            transform.Rotate(0f, Mathf.Clamp(steerInput, -1f, 1f) * turnRate * dt * Math.Sign(speed), 0f);
            transform.position += transform.forward * (speed * dt);
        }
    }
}
