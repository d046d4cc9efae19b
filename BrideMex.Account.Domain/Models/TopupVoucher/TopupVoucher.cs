/*
 * Two value holders with no logic: one carries a voucher submission's amount, currency and
 * exchange rate with the balance before and after in both the base and the voucher currency, the
 * other a used voucher's serial, credit and date.
 */
namespace BrideMex.Account.Domain.Models.TopupVoucher;

public class SubmitVoucherApiResponse
{
    public string BaseCurrency { get; set; } = string.Empty;
    public decimal VoucherAmount { get; set; }
    public string VoucherCurrency { get; set; } = string.Empty;
    public decimal ExchangeRate { get; set; }
    public decimal BalanceAfterBaseCurrency { get; set; }
    public decimal BalanceBeforeBaseCurrency { get; set; }
    public decimal BalanceAfterVoucherCurrency { get; set; }
    public decimal BalanceBeforeVoucherCurrency { get; set; }
}

public class ExecutedVoucher
{
    public string Serial { get; set; } = string.Empty;
    public decimal Credit { get; set; }
    public string Currency { get; set; } = string.Empty;
    public DateTime UsedDate { get; set; }
}
