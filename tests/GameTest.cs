using System;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty scene with no saved progress.
public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
    }

    protected static void Run(float seconds) => Engine.Run(seconds);
    protected static int Logged(string message) => Engine.Log.FindAll(m => m == message).Count;
}
