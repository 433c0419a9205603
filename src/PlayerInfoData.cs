using System.Collections.Generic;
using System.Linq;

[JsonField(34)]
[CryptedData("SALT_PLACEHOLDER", "KEY_PLACEHOLDER")]
public class PlayerInfoData : IPlayerPrefsData
{
    /// <summary>
    /// Модель оплатил ли данный пользователь хотя-бы раз в жизни
    /// </summary>
    [JsonField(34)]
    public bool PayingAllTime;

    /// <summary>
    /// Информация об оплатах
    /// </summary>
    [JsonField(34)]
    public List<PaymentData> Payments = new List<PaymentData>();

    public List<PaymentData> GetValidPayments()
    {
        // Payments whose check code is not Success never count as paid.
        return Payments.Where(p => p.CheckResultCode == PaymentCheckResultCode.Success).ToList();
    }

    public List<PaymentData> GetValidPaymentForLast30Days()
    {
        // A payment counts for 30 days after ConsumeDateUtc. One consumed at noon UTC on the 1st
        // stops counting at noon on the 31st.
        return Payments.Where(p => p.CheckResultCode == PaymentCheckResultCode.Success && p.ConsumeDateUtc.AddDays(30) > System.DateTime.UtcNow).ToList();
    }
}
