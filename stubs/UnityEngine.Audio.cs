// Plain stand-in for Unity's audio mixer (UnityEngine.Audio): exposed parameters keep their values; no sound.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        /// <summary>A mixer whose exposed parameters start at 0 dB.</summary>
        public AudioMixer(params string[] exposedParameters)
        {
            foreach (string p in exposedParameters) parameters[p] = 0;
        }

        public bool SetFloat(string name, float value)
        {
            if (!parameters.ContainsKey(name)) return false;
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
    }
}
