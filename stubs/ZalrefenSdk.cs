// Plain stand-in for the ZalrefenSdk ads and analytics SDK: it shows no ad and sends nothing. It
// writes each call to the log, so a run shows what the game asked for.
using UnityEngine;

public class ZalrefenSdk
{
    public static ZalrefenSdk Instance { get; } = new ZalrefenSdk();

    // The address of the "more fun" page, as set on the SDK.
    public string moreFunURL = "";

    public void LogScreen(string screen) => Write("LogScreen " + screen);
    public void LogEvent(string category, string action, string label, int value = 0) => Write($"LogEvent {category} | {action} | {label} | {value}");
    public void ShowBanner() => Write("ShowBanner");
    public void HideBanner() => Write("HideBanner");
    public void ShowNative() => Write("ShowNative");
    public void HideNative() => Write("HideNative");
    public void ShowSequence(int sequence) => Write("ShowSequence " + sequence);
    public string MoreFunURL() => moreFunURL;

    static void Write(string call) => Debug.Log("ZalrefenSdk " + call);
}
