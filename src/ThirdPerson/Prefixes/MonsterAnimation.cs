/*
 * Before the game's monster animation update, sets the first-person flag to the opposite of the
 * plugin toggle, but only for the monster that is the local character.
 */
namespace ThirdPerson.Prefixes
{
    public static class MonsterAnimation
    {
        public static void Update(ref bool ___isFirstPerson, MonsterController ___monster)
        {
            if (StageScript.Instance == null) return;
            if (StageScript.Instance.LocalCharacter != ___monster) return;
            ___isFirstPerson = !Plugin.instance.isEnabled;
        }
    }
}
