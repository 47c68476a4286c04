/// <summary>
/// 各種規約の確認ボタンから開くその他メニュー (UIManager.OnClickSelectOtherMenu に渡す番号).
/// </summary>
public static class CommonMenuType
{
	/// <summary>利用規約</summary>
	public const int AcceptList = (int)UIManager.OtherMenuType.ConfirmAgreement;
	/// <summary>生年月日</summary>
	public const int BirthDayList = (int)UIManager.OtherMenuType.ConfirmBirthDay;
	/// <summary>交換所利用限度額</summary>
	public const int CentreOfExchangeCreditLimitList = (int)UIManager.OtherMenuType.ConfirmQuotient;
	/// <summary>決済で利用するお客様の情報の取り扱い</summary>
	public const int InfomationHandilingList = (int)UIManager.OtherMenuType.ConfirmSettlement;
}
