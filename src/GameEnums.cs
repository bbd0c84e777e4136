/// <summary>
/// Shared game enums for farm animal behaviour and mood, farm events and items, cost currencies,
/// friend panel tabs and game modes, plus two general callback delegates.
/// </summary>
public enum AiState {
	idle,
	walk,
	sleep,
	feed
}

public enum CostType {
	NT,
	USD,
	Coin,
	Stone
}

public enum EmoState {
	none,
	hunger,
	happy,
	sad,
	milk,
	sleep
}

public enum FarmEventEnum {
	none,
	famine,
	rain,
	hygene,
	snow,
	wolf
}

public enum FarmItem {
	doll,
	vaccine,
	sunny,
	cleaner,
	dog,
	saving,
	food1,
	food2
}

public enum FriendPanelType {
	Friend,
	Search,
	Invite,
	Battle
}

public enum GameMode {
	SinglePlayer,
	SingleMatch,
	FourMatch
}

public delegate void GenericCallback<T>(T value);
public delegate void GenericTrigger();
