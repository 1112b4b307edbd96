/*
 * Gives five row classes each a private EFields enum that names that table's columns in order.
 */
namespace SydaTia.Game
{
    // Field codes of the generated table rows, in the order of their columns.

    public partial class TDEquipBox
    {
        enum EFields
        {
            /// <summary>
            /// Members number up from 0 in declaration order, so inserting a name shifts the code
            /// of every name after it.
            /// </summary>
            Id, UnlockTime, UnlockDiamond, Price, BoxRate, BoxNum, AwardRate, Icon, FishShadow, FishAnimation,
        }
    }

    public partial class TDEquipment
    {
        enum EFields
        {
            Id, EquipName, EquipIcon, EquipQua, EquipDes, SkillId, SkillBaseVal, SkillAddVal, Formulald, PriceParam, LvlLimit,
        }
    }

    public partial class TDQuest
    {
        enum EFields
        {
            Id, Tag, Title, Desc, Handler, NeedNew, QuestGoal, RewardType, RewardValue,
        }
    }

    public partial class TDSpin
    {
        enum EFields
        {
            Id, Color, Effect, Award, Rate, RewardIcon,
        }
    }

    public partial class TDUpgradeItem
    {
        enum EFields
        {
            Id, BtnId, LvlLimit, KeyName, Handler, ButtonUpdater, Icon,
        }
    }
}
