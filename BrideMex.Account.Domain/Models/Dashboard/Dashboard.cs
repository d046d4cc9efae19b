namespace BrideMex.Account.Domain.Models.Dashboard;

public class BalanceModel
{
    public MoneyModel Base { get; set; } = new();
    public MoneyModel User { get; set; } = new();
    public decimal ExchangeRate { get; set; }
}

public class WebUserInfoModel
{
}
