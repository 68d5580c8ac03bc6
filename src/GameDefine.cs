/*
 * Shared enums. EventSystem turns EventID values into integer keys, and UIMgr uses UIID names as
 * both panel resource names and GameObject names.
 */
namespace SydaTia.Game
{
    public enum EventID
    {
        UpdateWaveHp,
        UpdateBullectCount,
        UpdatePlaneRotation,
        OnCoinsAdd,
        OnItemPurchased,
        OnManagedBack,
        WheelChanceChanged,
        UnLockPicBtn,
        OnTaskAdd,
        ShowGuideLine,
        AddWord,
    }

    public enum UIID
    {
        GamingPanel,
        WorldUIPanel,
        SignPanel,
        ShopPanel,
        IAPPanel,
        GuideWordsPanel,
    }

    public enum ConstType
    {
        SOUND_DEFAULT_BUTTON,
        SOUND_CANCEL,
    }
}
