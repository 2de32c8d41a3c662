// The shop: asks the payment service and sends its answer as SDKPAYHANDLE.
public class BuyManager
{
    public enum EN_KindType { e_OnceMaxLevel, e_WEAPONALLMAX }

    // Set to 1 by the screen before a once-max purchase, so that the data change it brings is told
    // apart from others. Back to 0 once the purchase is answered.
    public static int OnceUpgrade;

    static BuyManager s_instance;

    public static BuyManager GetInstance() { return s_instance ??= new BuyManager(); }

    public void ShopBuy(EN_KindType kind)
    {
        EN_PAYSTATE state = PayService.Pay(kind);
        // A paid once-max raises the chosen part to its top level here; the screen runs an all-max itself.
        if (kind == EN_KindType.e_OnceMaxLevel && state == EN_PAYSTATE.SUCCESS)
            WeaponDataManager.instance.PartUpgradeMax((int)WeaponDataManager.instance.CurPartIndex);
        vp_GlobalEvent<EN_KindType, EN_PAYSTATE>.Send(EventName.SDKPAYHANDLE, kind, state);
        if (kind == EN_KindType.e_OnceMaxLevel)
            OnceUpgrade = 0;
    }
}

public enum EN_PAYSTATE { SUCCESS, FAIL }
