/*
 * A named-state menu: each MenuItems entry pairs a name with a panel and exit buttons, and setting
 * CurrentItem activates only the panel whose name matches. Awake wires every exit button to
 * SetState with its exit name, and Start enters startState. Entries flagged last are pushed onto
 * lastItems so OnBack can return to the previous one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ELBELIA.Menu
{
    public class CustomMenuController : MonoBehaviour
    {
        public static CustomMenuController Instance;
        public string startState;
        private MenuItems currentItem;
        public List<MenuItems> menuItems = new List<MenuItems>();
        public List<MenuItems> lastItems = new List<MenuItems>();

        public MenuItems CurrentItem
        {
            get => currentItem;

            set
            {
                currentItem = value;
                EnablePanel();
            }
        }

        void Awake()
        {
            Instance = this;
            for (int i = 0; i < menuItems.Count; i++)
            {
                for (int j = 0; j < menuItems[i].exits.Length; j++)
                {
                    // Copies of i and j are captured so each listener keeps its own indices
                    // instead of the loop's final values.
                    int indexItem = i;
                    int indexExit = j;
                    menuItems[i].exits[j].exitButton.onClick.AddListener(() => 
                    {
                        SetState(menuItems[indexItem].exits[indexExit].ExitName); 
                    });
                }
            }
        }

        void Start()
        {
            SetState(startState);
        }

        public void SetState(string state)
        {
            // An empty name is ignored.
            if (state != string.Empty)
            {
                CurrentItem = DetectState(state);
                AddLastState();
            }
        }

        public void SetState(MenuItems state)
        {
            CurrentItem = state;
            AddLastState();
        }

        public void OnBack()
        {
            // If the current item is on top of the history, it is popped first. For example, with
            // history [Main, Shop] while on Shop, Back shows Main and leaves [Main]. lastItems
            // must not be empty here.
            if (CurrentItem == lastItems[lastItems.Count - 1])
                lastItems.RemoveAt(lastItems.Count - 1);
            CurrentItem = lastItems[lastItems.Count - 1];
        }

        private void AddLastState()
        {
            // Only items with last set enter the history, and the same item is never pushed twice
            // in a row.
            if (CurrentItem.last)
            {
                if (lastItems.Count == 0)
                {
                    lastItems.Add(CurrentItem);
                }
                else if (CurrentItem != lastItems[lastItems.Count - 1])
                {
                    lastItems.Add(CurrentItem);
                }
            }
        }

        private void EnablePanel()
        {
            for (int i = 0; i < menuItems.Count; i++)
            {
                // Matching is by Name, so entries that share a name are shown together.
                bool enable = menuItems[i].Name == CurrentItem.Name ? true : false;
                menuItems[i].panel.SetActive(enable);
            }
        }

        private MenuItems DetectState(string state)
        {
            MenuItems item = null;
            for (int i = 0; i < menuItems.Count; i++)
            {
                // There is no break, so with duplicate names the last match wins.
                if (menuItems[i].Name == state)
                {
                    item = menuItems[i];
                }
            }

            return item;
        }
    }
}
