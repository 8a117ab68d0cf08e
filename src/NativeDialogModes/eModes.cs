/*
 * Lists the native dialog modes: webview at 0, then fast-app-switch share.
 */
using UnityEngine;

namespace NativeDialogModes
{
	public enum eModes {
        WEBVIEW_DIALOG_MODE = 0,
        FAST_APP_SWITCH_SHARE_DIALOG,
    };
}
