namespace SydaTia.Game
{
    /// <summary>
    /// Game events sent through the EventSystem. They take 1..9999; the framework's and the SDK's
    /// event ids take other ranges.
    /// </summary>
    public enum EventID
    {
        MoneyNotEnough = 1,
        OnCoinsAdd,
        OnGemAdd,
        OnGemFly,
        OnCatch,
        OnCatchNewFish,
        OnGainExp,
        OnStarClaim,
        OnBossCatch,
        OnBossMiss,
        OnBoxAdd,
        OnBoxRemove,
        OnGoldTimeStart,
        OnGoldTimeOver,
        OnMapLevelUp,
        SwitchLevelComplete,
        NewGame,
        OnCoreLvlAdd,
        OnCoreItemLevelUp,
        ShowLevelUpEft,
        OnGetCrew,
        RefeshCrew,
        RefeshEquip,
        OnTaskAdd,
        OnTaskEventTrigger,
        OnWheelClicked,
        OnWheelFinished,
        OnWheelBonusOver,
        OnChooseGameBottom,
        OnForceUpgradeBottom,
    }

    /// <summary>
    /// Ids of the game's panels; each name is the panel's prefab name.
    /// </summary>
    public enum UIID
    {
        LogoPanel = 1,
        GuideWordsPanel,
        TempGuidePanel,
        AdConfirmPanel,
        GamingPanel,
        LoadingPanel,
        UpgradePanel,
        MotivationPanel,
        EquipPanel,
        EquipBoxPanel,
        CrewPanel,
        WorldUIPanel,
        ArchivePanel,
        BonusPanel,
        OfflinePanel,
        SettingPanel,
        CompassPanel,
        NewGamePanel,
        RatePanel,
        GameInfoPanel,
        WheelPanel,
        SignPanel,
        GetItemPanel,
        SkillInfoPanel,
    }

    public enum EntityStateEnum
    {
        None,
        Active,
        Dead,
    }

    /// <summary>
    /// Kinds of floating box; saved as their number.
    /// </summary>
    public enum BoxTypeEnum
    {
        Coin = 0,
        Gem = 1,
        Equipment = 2,
    }

    /// <summary>
    /// Task progress; saved as its number.
    /// </summary>
    public enum TaskStateEnum
    {
        UnComplete = 0,
        Completed = 1,
        Rewarded = 2,
    }

    /// <summary>
    /// Fish rarity, as the fish table's FishType column; also the equipment box id of that rarity.
    /// </summary>
    public enum FishType
    {
        COMMON = 1,
        RARE = 2,
        EPIC = 3,
        BOSS = 4,
    }

    /// <summary>
    /// Reward kinds of the sign-in and wheel tables (the first number of a reward).
    /// </summary>
    public enum SignRewardType
    {
        Diamond = 1,
        CommonBox = 2,
        RareBox = 3,
        EpicBox = 4,
        BossBox = 5,
        LotoCrew = 6,
        LotoDoubleCatch = 7,
    }

    /// <summary>
    /// Skill ids with a name of their own.
    /// </summary>
    public enum SkillCoreData
    {
        DicountCost = 1038,
    }

    /// <summary>
    /// Groups of the upgrade item table (its BtnId column).
    /// </summary>
    public enum UpgradeTypeEnum
    {
        Carrier = 0,
        CarrierSkill = 1,
        Crew = 2,
        Item = 3,
    }
}
