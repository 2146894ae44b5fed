/// <summary>
/// Declares a nested int enum of eight values, numbered 0 to 7 in declared order.
/// </summary>
public class AdTypes {

    public enum AD_TYPES : int {
        MMEDIA,
        ADCASH,
        ADMOB ,
        MO_PUB ,
        FAKE_SERVER,
        AERSERV,
        INMOBI,
        INAPPERSERVER

    };
}
