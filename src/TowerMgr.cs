/*
 * Creates pooled towers under the tower root, registers each with its data, indexes it by
 * data.m_Index, and fires skills by that index. Ids of 2 or more play a line skill from the
 * indexed tower's position and rotation. Smaller ids, negatives included, play a screen-wide skill
 * that needs no tower.
 */
using System.Collections.Generic;
using QuickEngine.Extensions;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class TowerMgr : TMonoSingleton<TowerMgr>
    {
        List<TowerBase> m_LstTower = new List<TowerBase>();

        
         Dictionary<int, TowerBase> m_DicTower = new Dictionary<int, TowerBase>();

        public override void OnSingletonInit()
        {
            base.OnSingletonInit();
        }

        public void CreateTower(TowerData data, Vector3 pos)
        {
            GameObject towerObj = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("Tower");
            towerObj.transform.SetParent(TMonoSingleton<GameplayMgr>.S.trsRootTower);
            towerObj.transform.position = pos;
            TowerBase tower = towerObj.GetComponent<TowerBase>();
            tower.RegistData(data);
            m_LstTower.Add(tower);
            m_DicTower.TryAddKey(data.m_Index, tower);
        }

        public void UseSkillByTowerId(int id)
        {
            //线技能 = 2-9 屏幕技能：0-1
            if(id >= 2)
            {
                Ixberex.TMonoSingleton<AudioMgr>.S.PlaySound("skill1");
                // Needs a tower created with this index; otherwise the Dictionary indexer throws
                // KeyNotFoundException.
                TMonoSingleton<EffectControl>.S.PlayLineSkill(m_DicTower[id].transform.position, m_DicTower[id].Rotation);
            }
            else
            {
                Ixberex.TMonoSingleton<AudioMgr>.S.PlaySound("skill2");
                TMonoSingleton<EffectControl>.S.PlayScreenSkill();
            }            
        }
    }
}
