// Stand-in for the billing service, which is not rebuilt: it answers FAIL (unpaid). Only a test's own
// call to AnswerPaidForTest makes it answer SUCCESS.
public static class PayService
{
    static bool s_paid;

    public static void AnswerPaidForTest(bool paid) { s_paid = paid; }

    public static EN_PAYSTATE Pay(BuyManager.EN_KindType kind)
    {
        EN_PAYSTATE state = s_paid ? EN_PAYSTATE.SUCCESS : EN_PAYSTATE.FAIL;
        UnityEngine.Debug.Log("pay " + kind + ": " + state);
        return state;
    }
}
