using UnityEngine;
using Prime31;

public delegate void NGUIFacebookLoginDelegate( bool bSuccess );

/// <summary>
/// Passes the Facebook plug-in's login events on as OnFacebookLoginMethod, true when the session
/// opened and false when the login failed.
/// </summary>
public class FacebookEventListener : MonoBehaviour
{
	public NGUIFacebookLoginDelegate OnFacebookLoginMethod;

	void OnEnable()
	{
		FacebookManager.sessionOpenedEvent += SessionOpened;
		FacebookManager.loginFailedEvent += LoginFailed;
	}

	void OnDisable()
	{
		FacebookManager.sessionOpenedEvent -= SessionOpened;
		FacebookManager.loginFailedEvent -= LoginFailed;
	}

	void SessionOpened()
	{
		if( OnFacebookLoginMethod != null )
		{
			OnFacebookLoginMethod( true );
		}
	}

	void LoginFailed( string strError )
	{
		if( OnFacebookLoginMethod != null )
		{
			OnFacebookLoginMethod( false );
		}
	}
}
