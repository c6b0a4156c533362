/*
 * Stand-in for Final IK: the full-body biped solver's left-hand effector target, nothing more.
 */
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class FullBodyBipedIK
    {
        public Solver solver = new Solver();

        public class Solver
        {
            public Effector leftHandEffector = new Effector();
        }

        public class Effector
        {
            public Transform target;
        }
    }
}
