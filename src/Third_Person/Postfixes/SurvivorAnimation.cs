/*
 * For the local survivor only, zeroes both the current and target hand-layer weights and sets
 * animator layer 3 to zero weight, leaving every other character's animation untouched.
 */
using UnityEngine;

namespace Third_Person.Postfixes
{
    public static class SurvivorAnimation
    {
        public static void Update(ref Animator ___anim,ref float ___handLayerWeight,SurvivorController ___survivor,ref float ___targetHandLayerWeight)
        {
            if (StageScript.Instance == null) return;
            if (StageScript.Instance.LocalCharacter != ___survivor) return;
            ___handLayerWeight = 0;
            ___targetHandLayerWeight = 0f;
            ___anim.SetLayerWeight(3, 0f);
        }
    }
}
