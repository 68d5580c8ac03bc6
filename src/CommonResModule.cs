using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class CommonResModule : AbstractModule
    {
        protected override void OnComAwake()
        {
            // Registered before LoadSync, so the button sound loads in the same synchronous pass.
            HolderCommondAudio();

            TSingleton<ResHolder>.S.loader.LoadSync();
        }


        private void HolderCommondAudio()
        {
            TSingleton<ResHolder>.S.AddRes(TDConstTable.QueryString<ConstType>(ConstType.SOUND_DEFAULT_BUTTON, string.Empty));
        }
    }
}
