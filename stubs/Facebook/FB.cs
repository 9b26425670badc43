// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in service that is not rebuilt here:
// Init succeeds at once and ActivateApp writes "[facebook] app activated" to standard output.
using System;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            Console.Out.WriteLine("[facebook] app activated");
        }
    }
}

namespace Facebook.MiniJSON
{
    // Left empty but for this marker: the scripts name it in a using only.
    internal static class NamespaceMarker
    {
    }
}
