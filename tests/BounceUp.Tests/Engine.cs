using System;
using System.IO;
using UnityEngine;

// Each test starts here: a fresh engine with its own data folder and the example's registrations.
public static class Engine
{
    public static void Fresh()
    {
        StandIn.Reset(Path.Combine(Path.GetTempPath(), "bounceup-tests", Guid.NewGuid().ToString("N")));
        Registry.RegisterAll();
    }
}
