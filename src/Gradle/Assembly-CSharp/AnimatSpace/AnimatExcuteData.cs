/*
 * Holds three enums for animation and hall drawing. Each member takes an implicit int value,
 * counting up from zero.
 */
namespace AnimatSpace
{
    public enum AnimatExcuteType
    {
        Move,
        Rotate,
        Scale,
        Color,
        Fade
    }
    public enum HallAreaType
    {
        Wall,
        WallPillar,
        WallFill,
        Door,
        Pillar,
        SkyBoard,
        Floor
    }
    public enum HallAniType
    {
        /// <summary>
        /// Scale_DU is 0, Scale_LR is 1 and Scale_RL is 2.
        /// </summary>
        Scale_DU,
        Scale_LR,
        Scale_RL
    }
}
