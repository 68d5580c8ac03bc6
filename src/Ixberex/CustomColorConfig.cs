/*
 * Asset that holds color palettes as arrays grouped by use, set in the inspector.
 */
using UnityEngine;

namespace Ixberex
{
    [System.Serializable]
    public class CustomColorConfig : ScriptableObject
    {
        [SerializeField]
        public Color[] StarColors;
        [SerializeField]
        public Color[] BtnColors;
        [SerializeField]
        public Color[] EnergyColor;
        [SerializeField]
        public Color[] SignPrefabColor;
    }
}
