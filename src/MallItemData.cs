/// <summary>
/// Holds one shop entry's display and pricing fields, with count and cost kept as strings.
/// </summary>
public struct MallItemData
{
	public MallItemType m_ItemType;
	public string m_IconName;
	public string m_Count;
	public CostType m_costType;
	public string m_costValue;
	public SaleState m_saleState;
	public LimitState m_limitState;
	public string m_message;
	public string action;
}
