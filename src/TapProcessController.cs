/*
 * Shows an energy row of ten images. Init clones the prefab ten times, hidden, and sets sprites
 * energy_10 down to energy_1. Each UpdateBullectCount event then shows the first N images, with N
 * read from the event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class TapProcessController : MonoBehaviour
    {
        [SerializeField]
        private Image m_ImgPrefab;
        private List<Image> m_LstObjBullect = new List<Image>();

        public void Init(GamingPanel panel)
        {
            EventSystem.S.Register<EventID>(EventID.UpdateBullectCount, UpdateBullectCount);
            int index = 10;
            while(index > 0)
            {
                GameObject obj = GameObject.Instantiate(m_ImgPrefab.gameObject, transform);
                var comp = obj.GetComponent<Image>();
                comp.sprite = panel.FindSprite("energy_" + index, true);
                comp.enabled = false;
                m_LstObjBullect.Add(comp);
                index--;
            }
            // The images are created from 10 down to 1, so reversing the list makes entry i use
            // energy_(i+1); child order under the transform is not changed.
            m_LstObjBullect.Reverse();
        }

        private void OnDestroy()
        {
            EventSystem.S.UnRegister<EventID>(EventID.UpdateBullectCount, UpdateBullectCount);
        }

        private void UpdateBullectCount(int key, params object[] para)
        {
            int total_count = int.Parse(para[0].ToString());
            for (int i = 0; i < m_LstObjBullect.Count; i++)
            {
                // A count of 3 shows entries 0 to 2; counts of 10 or more show all, and zero or
                // less hides all.
                m_LstObjBullect[i].enabled = i < total_count;
            }
        }
    }
}
