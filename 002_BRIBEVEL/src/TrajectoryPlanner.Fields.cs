using UnityEngine;

public partial struct TrajectoryPlanner {
    public partial struct InitialStateWithTarget {
        /// <summary>
        /// This state gives the launch as a target point and a speed; the other gives a velocity.
        /// </summary>
        public Vector3 initialPosition;
        public Vector3 targetPosition;
        public float speedMagnitude;
    }
    public partial struct InitialStateWithDirection {
        public Vector3 initialPosition;
        public Vector3 initialVelocity;
    }
    private TrajectoryMath.WorldConstants _constants;
}
