/*
 * Schedules hint bubbles. RegisterHelp picks a named context, and after a delay CreatHelp spawns
 * helpPrefab under targetTransform and passes the context's prefab to its IHelp component. Break
 * cancels a pending hint and dismisses the live bubble. Hide and Show tuck the bubble away and
 * reopen it, and the hide flag also applies to bubbles spawned later. Contexts added to
 * breakContext can never be registered again.
 */
namespace Forestry
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class Help : MonoBehaviour, IBot
    {
        /// <summary>
        /// deleting is read through GetHelpDeleting, which BubleController checks to decide whether
        /// a tap on the bubble calls Break.
        /// </summary>
        [System.Serializable]
        public class HelpContext
        {
            public string name;
            public GameObject prefab;
            public bool deleting = true;
        }

        public Transform targetTransform;
        public GameObject helpPrefab;
        public HelpContext[] context;
        public bool debug;

        [HideInInspector] public string currentContext;
        private IHelp helpObj;
        private int contextID;
        private bool overTime;
        private float defaultTimeShow;
        private bool hide;

        /// <summary>
        /// Delay in seconds before a bubble appears; RegisterHelp may drop it to 0.5 for one hint,
        /// and it is reset to defaultTimeShow once used.
        /// </summary>
        private float timeShow = 8;
        private List<string> breakContext = new List<string>();

        private void Start()
        {
            defaultTimeShow = timeShow;
        }

        private void Update()
        {
            
        }

        IEnumerator CreatHelp()
        {
            yield return new WaitForSeconds(timeShow);
            timeShow = defaultTimeShow;
            GameObject helpBubble = Instantiate(helpPrefab, targetTransform.position, targetTransform.rotation);
            helpBubble.transform.parent = targetTransform;
            // A helpPrefab without an IHelp component leaves helpObj null, so the Show call throws
            // and lands in the catch.
            try
            {
                helpObj = helpBubble.GetComponent(typeof (IHelp)) as IHelp;
                helpObj.Show(context[contextID].prefab);
                if (hide)
                {
                    helpObj.Hide(false);
                    
                }
            }
            catch
            {
                Debug.LogError("Хэлп объект " + helpPrefab.name + " не реализует интерфейс Ihelp");
            }
        }

        public void Delegate(string[] args)
        {
            // Bot scripts pass the name, break flag and overtime flag as text, for example [hint,
            // true, false]; bool.Parse throws on anything but true or false.
            RegisterHelp(args[0], bool.Parse(args[1]), bool.Parse(args[2]), true);
        }

        public delegate void Messager();
        
        //Action/bool break/bool overtime

        public void RegisterHelp(string _contextID, bool _breakContext = false, bool _overTime = false, bool callBot = false)
        {
            // During autoplay only bot-driven calls register hints.
            if (GlobalSettings.autoplay && !callBot)
            {
                return;
            }
            if (_overTime)
            {
                timeShow = 0.5f;

            }
            // A blocked context also restores the normal delay, so a 0.5 s overtime request does
            // not carry over to the next hint.
            foreach (var con in breakContext)
            {
                if (con == _contextID)
                {
                    if (debug)
                    {
                        Debug.Log(_contextID + " запрещен к созданию");
                    }
                    timeShow = defaultTimeShow;
                    return;    
                }
            }
            if (debug)
            {
                Debug.Log("register help " + _contextID);
            }

            // 1000 means not found, and no bubble is made.
            int foundIndex = 1000;

            for (int x = 0; x < context.Length; x++)
            {
                if (context[x].name == _contextID)
                {
                    foundIndex = x;
                    break;
                } 
            }

            if (foundIndex == 1000)
            {
                Debug.Log("Контекст с именем " + _contextID + " не найден!");
                return;
            }
            contextID = foundIndex;
            // A new hint replaces one still waiting for its delay.
            StopCoroutine("CreatHelp");
            StartCoroutine("CreatHelp");
            currentContext = _contextID;
            // With _breakContext the hint still shows this time, but later registrations of the
            // same name are refused.
            if (_breakContext)
            {
                breakContext.Add(_contextID);
            }
        }

        public void Break(string context = "")
        {
            // An empty context name breaks whatever is current; a named one only breaks if it
            // matches currentContext.
            if (context != string.Empty && context != currentContext)
            {
                return;
            }
            if (debug)
            {
                Debug.Log("Блокируем Help " + currentContext);
            }
            StopCoroutine("CreatHelp");
            if (helpObj != null)
            {
                // Hide with its default true makes the bubble destroy itself once its end
                // animation finishes.
                helpObj.Hide();
                helpObj = null;
            }
        }

        public void AddBreak(string _context)
        {
            breakContext.Add(_context);
        }

        public void Hide()
        {
            if (helpObj != null)
            {
                helpObj.Hide(false);
            }
            hide = true;
        }

        public void Show()
        {
            if (helpObj != null)
            {
                helpObj.Open();
            }
            hide = false;
        }

        public bool GetHelpDeleting()
        {
            // Uses the last context that RegisterHelp found.
            return context[contextID].deleting;
        }
    }
}
