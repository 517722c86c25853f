// Stand-in for CnControls: CnInputManager, the on-screen joystick's axes, set by the start (`stick X Y`).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        static CnInputManager() { Engine.OnReset += axes.Clear; }

        /// <summary>The value last set for the axis, 0 if none.</summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

        /// <summary>Sets what GetAxis returns, clamped to -1..1 (the joystick's deflection).</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = Math.Clamp(value, -1f, 1f);
    }
}
