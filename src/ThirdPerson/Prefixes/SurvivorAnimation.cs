/*
 * Before the survivor animation update, sets the local survivor's first-person flag to the
 * opposite of the plugin toggle, so the game animates it as third person when the toggle is on.
 */
namespace ThirdPerson.Prefixes
{
    public static class SurvivorAnimation
    {
        public static void Update(ref bool ___isFirstPerson, SurvivorController ___survivor)
        {
            if (StageScript.Instance == null) return;
            if (StageScript.Instance.LocalCharacter != ___survivor) return;
            ___isFirstPerson = !Plugin.instance.isEnabled;
        }
    }
}
