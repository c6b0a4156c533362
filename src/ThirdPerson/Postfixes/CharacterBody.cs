/*
 * After each biped update, clears the full-body IK left-hand effector target, so the solver stops
 * pulling the left hand toward that target.
 */
using RootMotion.FinalIK;

namespace ThirdPerson.Postfixes
{
    public static class CharacterBody
    {
        public static void updateBiped(ref FullBodyBipedIK ___biped) {
            ___biped.solver.leftHandEffector.target = null;
        }
    }
}
