/*
 * Platform contract for the OneSignal push service, covering log levels, registration, tags,
 * subscription, posting notifications, hashed email sync and the location prompt. GetTags and
 * IdsAvailable return void, so they cannot hand data back directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public interface OneSignalPlatform
{
	void SetLogLevel(OneSignal.LOG_LEVEL logLevel, OneSignal.LOG_LEVEL visualLevel);
	
	void RegisterForPushNotifications();
	
	void SendTag(string tagName, string tagValue);

	void SendTags(IDictionary<string, string> tags);

	void GetTags();

	void DeleteTag(string key);

	void DeleteTags(IList<string> keys);

	void IdsAvailable();

	void SetSubscription(bool enable);

	void PostNotification(Dictionary<string, object> data);

	void SyncHashedEmail(string email);

	void PromptLocation();
}
