// Stand-in for the Facebook SDK for Unity (Facebook.Unity). There is no Facebook here: Init calls
// back at once, and an app event is only written out.
using System;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; internal set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            onInitComplete();
        }

        public static void ActivateApp()
        {
            Console.WriteLine("Facebook app event: activated app");
        }
    }
}
