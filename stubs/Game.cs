/*
 * Stand-in for the game: the stage, its characters and the animation and body classes that the
 * plugin patches. The patched methods are empty and non-public, as the plugin looks them up.
 */
using Entity;
using RootMotion.FinalIK;
using UnityEngine;

public class StageScript
{
    public static StageScript Instance;
    public bool IsPlayState;
    public EntityController LocalCharacter;
    public CharacterMovement LocalCharacterMovement;
}

public class CharacterMovement
{
    public Camera Camera;
}

public class EntityController
{
    public CharacterBody Body;
}

public class SurvivorController : EntityController
{
}

public class MonsterController : EntityController
{
}

public class SurvivorAnimation
{
    public bool isFirstPerson;
    public SurvivorController survivor;
    public Animator anim;
    public float handLayerWeight;
    public float targetHandLayerWeight;

    private void Update()
    {
    }
}

public class MonsterAnimation
{
    public bool isFirstPerson;
    public MonsterController monster;

    private void Update()
    {
    }
}

namespace Entity
{
    public class CharacterBody
    {
        public FullBodyBipedIK biped;
        public float localRenderersAlpha;

        public void SetLocalRenderersAlpha(float alpha)
        {
            this.localRenderersAlpha = alpha;
        }

        private void updateBiped()
        {
        }
    }
}
