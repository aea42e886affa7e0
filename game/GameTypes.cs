/// <summary>
/// Phase of a round; Play is the name the proctor reads for normal play.
/// </summary>
public enum GameState
{
	Normal,
	Play = Normal,
	Warning
}

/// <summary>
/// States of JaesuMovement; each names a State_State coroutine started by NextState.
/// </summary>
public enum JaesuState
{
	Idle,
	JumpCheat,
	SpinCheat,
	RunningCheat,
	TargetCheating,
	CriticalReady,
	NormalBackCheat,
	NormalBackCheatTurnning,
	NormalBackCheatReTurnning,
	LevelUp
}

/// <summary>
/// States of ProctorMovement; each names a State_State coroutine.
/// </summary>
public enum ProcterMoveDirection
{
	Left,
	Right,
	Left_Turnning,
	Right_Turnning,
	Freeze
}

public enum ProctorPosition
{
	Left,
	Right
}

/// <summary>
/// What the result scene shows when it opens.
/// </summary>
public enum ResultType
{
	Start,
	Ranking,
	Result,
	Ready,
	BuyCoin,
	BuySsainpen,
	BuySuhumpyo
}

public enum ButtonType
{
	Common,
	MoreApp,
	FullVersion
}

public enum GageType
{
	Auto,
	Manual
}

/// <summary>
/// NPC actions; each names an Action_N_State coroutine.
/// </summary>
public enum ActionType
{
	Action_0,
	Action_1,
	Action_2,
	Action_3,
	Action_4,
	Action_5,
	Action_6,
	Action_7,
	Action_8,
	Action_9
}

/// <summary>
/// Top and Up are the same edge under the names of the two layout components.
/// </summary>
public enum VerticalAlignType
{
	None,
	Top,
	Up = Top,
	Center,
	Bottom
}

public enum HorizontalAlignType
{
	Left,
	Center,
	Right
}

/// <summary>
/// Normal and One both place a single object.
/// </summary>
public enum AlignType
{
	Normal,
	One = Normal,
	Group
}

/// <summary>
/// The point of the object put at the layout's screen point.
/// </summary>
public enum ObjectPointPos
{
	Center
}

public enum SpriteOrientation
{
	MiddleCenter,
	BottomRight,
	BottomLeft,
	BottomCenter
}

public enum PAY_TYPE
{
	USD,
	COIN
}

public enum PAY_ITEM_TYPE
{
	COIN,
	SSAINPEN,
	SUHUMPYO
}

public delegate void EndAnimationDelegate();
public delegate void BelnoniaButtonDelegate();
public delegate void BelnoniaCheckButtonDelegate(bool bChecked);
public delegate void BelnoniaMultiCheckButtonDelegate(int nIndex);
public delegate void BelnoniaLevelUpDelegate();
public delegate void RequestFinishDelegate(int nType, bool bSuccess, UnityEngine.WWW www);
public delegate void BillingResultDelegate(bool bSuccess);
public delegate void BillingInfoDelegate(string strItems);
public delegate void GameOverDelegate();
public delegate void UseMoneyItemDelegate();
public delegate void UpdateServerDataDelegte(int nSaveType);
public delegate void UseSsainpenDelegate();
public delegate void ItemLevelUpDelegate();
public delegate void BuySsainpenDelegate();
public delegate void FinishedLoadingDelegate();
public delegate void NGUIFacebookStateDelegate(string strState);
public delegate void NGUIFacebookFinishedInitDelegate();
public delegate void NGUIFacebookLoadScoreFinishedDelegate(string strID, string strScore);
public delegate void NGUIFacebookFinishedLoadinfFriendInfoDelegate();
public delegate void NGUIFacebookLoadingFriendsCountDelegate(long nTotal, long nLoaded);
public delegate void NGUIFacebookTimeOutDelegate();
public delegate void NGUIFacebookFinishedPhotoLoadingDelegate();
public delegate void NGUISoundDelayDelegate();
