using Facebook.Unity;
using Facebook.MiniJSON;
using Facebook.Unity.Canvas;
using UnityEngine;

/// <summary>
/// A wrapper class to Facebook's Share Feed Dialog to nicely format the feed's title and description.
/// </summary>
public struct JalnovexFacebookFeedAPI
{
	/// <summary>
	/// Url to be included with the message
	/// </summary>
	public string url;

	/// <summary>
	/// Title of the message's body
	/// </summary>
	public string header;

	/// <summary>
	/// Caption of the message's body
	/// </summary>
	public string caption;

	/// <summary>
	/// Description of the message's body
	/// </summary>
	public string description;

	/// <summary>
	/// Picture url to include in the message's body
	/// </summary>
	public string picture;
}
