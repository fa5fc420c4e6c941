/*
 * Keeps the lobby's open dialogs in a list and, after every add or remove, sets each one's UIPanel
 * depth to its list position plus base_depth.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Lobby
{
    public class DialogListManager : MonoBehaviour
    {
        List<GameObject> dialog_list;

        readonly int base_depth = 3;

        void Start()
        {
            dialog_list = new List<GameObject>();
        }

        public void Add(GameObject _dialog)
        {
            dialog_list.Add(_dialog);
            sortDepth();
        }

        public void Remove(GameObject dialog)
        {
            dialog_list.Remove(dialog);
            sortDepth();
        }

        void sortDepth()
        {
            for (int i = 0; i < dialog_list.Count; i++)
            {
                // IndexOf gives i unless the same object was added twice; then every copy takes
                // the first copy's depth, such as 3.
                dialog_list[i].GetComponent<UIPanel>().depth = dialog_list.IndexOf(dialog_list[i]) + base_depth;
            }
        }
    }
}
