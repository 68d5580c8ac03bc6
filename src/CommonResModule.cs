/*
 * On awake, adds the default button sound path from the const table to ResHolder, then loads its
 * resources synchronously so the sound is ready.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class CommonResModule : AbstractModule
    {
        protected override void OnComAwake()
        {
            HolderCommonAudio();

            TSingleton<ResHolder>.S.loader.LoadSync();
        }


        private void HolderCommonAudio()
        {
            TSingleton<ResHolder>.S.AddRes(TDConstTable.QueryString<ConstType>(ConstType.SOUND_DEFAULT_BUTTON, string.Empty));
        }
    }
}
