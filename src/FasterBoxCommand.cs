/*
 * Guide step whose parameter, start and finish handlers are all empty, so starting or finishing it
 * does nothing by itself.
 */
using UnityEngine;
using Ixberex;
namespace SydaTia.Game
{
    /// <summary>
    /// 点击拉速箱子
    /// </summary>
    public class FasterBoxCommand : AbstractGuideCommand
    {
        public override void SetParam(object[] pv)
        {
        }

        protected override void OnStart()
        {
        }

        protected override void OnFinish(bool forceClean)
        {
        }
    }
}
