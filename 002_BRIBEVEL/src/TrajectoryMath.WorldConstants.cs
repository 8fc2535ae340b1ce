/*
 * Holds the power, gravity and terminal velocity used by the trajectory code and derives the
 * coefficient K from them. It also gives PlaneBasis a constructor that stores its two axes.
 */
using System;
using UnityEngine;


public static partial class TrajectoryMath {
    [Serializable]
    public partial struct WorldConstants {
        public WorldConstants(float power, float gravity, Vector3 terminalVelocity) {
            Power = power;
            Gravity = gravity;
            TerminalVelocity = terminalVelocity;
        }
        public WorldConstants Copy() {
            return new WorldConstants(Power, Gravity, TerminalVelocity);
        }
        /// <summary>
        /// K = −0.5·Gravity / |TerminalVelocity|. For example, Gravity −10 and |TerminalVelocity|
        /// 20 give K = 0.25. A zero terminal velocity makes K infinite or NaN.
        /// </summary>
        public float K { get { return -0.5f * Gravity / TerminalVelocity.magnitude; } }

        public override string ToString() {
            return string.Format("[WorldConstants] Power {0}, Gravity {1}, TerminalVelocity {2}, K {3}",
                                 Power,
                                 Gravity,
                                 TerminalVelocity,
                                 K);
        }
    }

    public partial struct PlaneBasis {
        public PlaneBasis(Vector3 xAxis, Vector3 yAxis) {
            this.xAxis = xAxis;
            this.yAxis = yAxis;
        }
    }
}
