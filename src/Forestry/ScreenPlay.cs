/*
 * Runs an autoplay script from a text asset. Start parses each line into a BotFunction, then Step
 * runs them in order: it performs each body (a touch, a component delegate, a pause or an exit),
 * waits the step's timer and moves on. A step with an event name instead waits until some object
 * calls SendEvent with that name, as ObjectController.SetBotEvent does, or gives up after 20
 * seconds. Reaching the end of the list, or any reported problem, raises the exit-scene event and
 * removes this component.
 */
namespace Forestry
{
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using UnityEngine;

    [AddComponentMenu("RALRALIX/BOT/ScreenPlay")]
    public class ScreenPlay : MonoBehaviour
    {
        public TextAsset file;
        private StringReader reader;
        private List<BotFunction> bots = new List<BotFunction>();
        private int step;
        /// <summary>
        /// Event steps waiting for SendEvent; OnSend runs and removes the first match.
        /// </summary>
        private List<BotFunction> botEvent = new List<BotFunction>(); 
        public bool enable;

        public delegate void Messager(string s, GameObject target);

        public static event Messager Send;

        public static void SendEvent(string s, GameObject target)
        {
            if (Send != null)
            {
                Send(s, target);
            }
        }

        private void Awake()
        {
            // Autoplay is switched on only in debug builds with enable set, and it is set in Awake
            // so other components can see it by their Start.
            if (Debug.isDebugBuild && enable)
            {
                GlobalSettings.autoplay = true;
            }
        }

        private void Start()
        {
            if (!GlobalSettings.autoplay)
            {
                return;
            }

            Send += OnSend;
            reader = new StringReader(file.text);

            while (reader.Peek() >= 0) {
                var line = reader.ReadLine();
                if (line.StartsWith("//")) {
                    continue;
                }
                // A line reads Target.Body+Event.Timer, for example Tree.touch.1,5: target Tree,
                // body touch, no event, timer 1.5. The timer uses a comma because a dot would
                // split the line.
                var sub = line.Split('.');
                // A short line ends the script here, before sub[1] and sub[2] are read.
                if (sub.Length < 3)
                {
                    DebugHelp("Некорректное содержание строки. (Цель.Функция.Таймер) " + line);
                    return;
                }
                if (sub[0] == string.Empty)
                {
                    DebugHelp("Цель функции не должна быть пустой " + line);
                }
                string eventParam = string.Empty;
                // The optional +Event part moves the name into eventParam, so touch+Ready becomes
                // body touch waiting for the Ready event.
                var bodySub = sub[1].Split('+');
                if (bodySub.Length > 2)
                {
                    DebugHelp("Подпись события к телу функции некорректна " + line);
                }

                if (bodySub.Length == 2)
                {
                    sub[1] = bodySub[0];
                    eventParam = bodySub[1];
                }
                if (sub[1] == string.Empty)
                {
                    DebugHelp("Тело функции не должно быть пустым " + line);
                }
                float timer = 0f;
                var timerString = sub[2].Split(',');
                if (timerString.Length > 2)
                {
                    DebugHelp("Неправильный формат дробного значения " + line);
                }

                string subString;

                // "2" stays "2", while "1,5" is rebuilt as "1.5".
                if (timerString.Length < 2)
                {
                    subString = timerString[0];
                }
                else
                {
                    subString = timerString[0] + '.' + timerString[1];
                }
                try
                {
                    // Read with a decimal point in any culture, since the comma was replaced.
                    timer = float.Parse(subString, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (System.FormatException)
                {
                    DebugHelp("Неправельный формат таймера: " + line);
                }

                GameObject tempTarget = null;

                
                var curTarget = sub[0];
                // this and target bind to this object, and OnSend later swaps in the sender for
                // event steps. #Name is kept in dinamic and looked up when the step runs, for
                // objects that appear later. Any other name is found now.
                if (curTarget != "this" && curTarget != "target" && !curTarget.StartsWith("#"))
                {
                    tempTarget = FindObjectThisName(curTarget);
                }
                else
                {
                    tempTarget = this.gameObject;
                }

                string dinamic = string.Empty;
                if (curTarget.StartsWith("#"))
                {
                    dinamic = curTarget.Trim('#');
                }

                bots.Add(new BotFunction(tempTarget, sub[1], timer, eventParam, dinamic));
            }

            Step();
        }

        private void Step()
        {

            // step is already advanced by StartTimer, so running past the last entry ends the
            // script through Exit.
            if (step >= bots.Count)
            {
                print("Конец скрипта");
                Exit();
                return;
            }
            print(bots[step]);
            if (bots[step].dinamic != string.Empty)
            {
                bots[step].target = FindObjectThisName(bots[step].dinamic);
            }

            var param = bots[step].eventParam;
            // An event step waits until ScreenPlay.SendEvent raises the matching name. If it never
            // does, EventReset drops it and moves on after 20 seconds without running its body.
            if (param != string.Empty)
            {
                botEvent.Add(bots[step]);
                print("Add Event " + param);
                StartCoroutine("EventReset");
                return;
            }

            Body(bots[step]);
            StartTimer(bots[step].timer);
        }

        IEnumerator EventReset()
        {
            Debug.Log("Start reset Event");
            yield return new WaitForSeconds(20);
            Debug.Log("Event Reset");
            // The step that timed out no longer waits for its event.
            botEvent.Clear();
            StartTimer(0);
        }

        private GameObject FindObjectThisName(string target)
        {
            GameObject found = GameObject.Find(target);

            if (found == null)
            {
                DebugHelp("Объект с именем " + target + " не найден на сцене");
            }

            return found;
        }

        /// <summary>
        /// step advances immediately, before the delay, so the next Step call reads the following
        /// entry.
        /// </summary>
        private void StartTimer(float timer)
        {
            StartCoroutine(DelayStep(timer));
            step++;
        }

        private void Body(BotFunction bot)
        {
            // IBot parsing
            if (bot.body.StartsWith("delegate"))
            {
                // delegate/Help(hint,true,false) splits into delegate, Help, hint, true, false and
                // a trailing empty string, so the component Help receives [hint, true, false, ""]
                // through its IBot.Delegate.
                string[] delegateParse = bot.body.Split('/', '(', ',', ')');
                string componentName = delegateParse[1];
                List<string> args = new List<string>();
                for (int i = 2; i < delegateParse.Length; i++)
                {
                    args.Add(delegateParse[i]);
                }
                string[] finArgsString = args.ToArray();
                // The component is looked up by its type name and must implement IBot.
                IBot receiver = bot.target.GetComponent(componentName) as IBot;
                receiver.Delegate(finArgsString);
                return;
            }

            switch (bot.body)
            {
                case "touch":
                    Touch(bot.target);
                    break;
                case "touchWithChild":
                    Touch(bot.target, true);
                    break;
                case "touchWithParent":
                    Touch(bot.target, false, true);
                    break;
                // pause runs nothing; the step's timer alone provides the wait.
                case "pause":
                
                    break;
                case "exit":
                    Exit();
                    break;
                default:
                    DebugHelp("Функция не поддерживается " + bot.body);
                    break;
            }
        }

        IEnumerator DelayStep(float timer)
        {
            yield return new WaitForSeconds(timer);
            Step();
        }

        private void Touch(GameObject obj, bool child = false, bool parent = false)
        {
            // The object's own dispatcher is used first; children or parent are searched only when
            // it has none and the matching flag is set.
            TouchDispatcher touchObj = obj.GetComponent<TouchDispatcher>();
            if (touchObj == null)
            {
                if (child)
                {
                    touchObj = obj.GetComponentInChildren<TouchDispatcher>();
                    if (touchObj == null)
                    {
                        DebugHelp("Объект с именем " + obj.name +
                                  " или его дети не имеют TouchDispather компонента");
                        return;
                    }
                }
                else if (parent)
                {
                    touchObj = obj.GetComponentInParent<TouchDispatcher>();
                    if (touchObj == null)
                    {
                        DebugHelp("Объект с именем " + obj.name +
                                  " или его родитель не имеют TouchDispather компонента");
                        return;
                    }
                }
                else
                {
                    DebugHelp("Объект с именем " + obj.name + " не имеет TouchDispather компонента");
                    return;
                }
            }
            touchObj.OnTouch();
        }

        /// <summary>
        /// Raising the exit-scene event lets ExitScene load the next level in autoplay; only this
        /// component is destroyed, not its game object.
        /// </summary>
        private void Exit()
        {
            ExitScene.OnExitSceneEvent();
            Destroy(this);
        }

        private void OnSend(string param, GameObject target)
        {
            for (int i = 0; i < botEvent.Count; i++)
            {
                if (botEvent[i] == null)
                {
                    continue;
                }
                if (botEvent[i].eventParam == string.Empty)
                {
                    continue;
                }
                if (param == botEvent[i].eventParam)
                {
                    // A step written with this or target acts on whichever object sent the event.
                    if (botEvent[i].target == this.gameObject)
                    {
                        botEvent[i].target = target;
                    }
                    Body(botEvent[i]);
                    Debug.Log("Bot Event param '" + botEvent[i].eventParam + "' send on object " + botEvent[i].target.name);
                    StartTimer(botEvent[i].timer);
                    // The match is removed and the 20 second reset is stopped, so only one event
                    // step is handled per send.
                    botEvent.RemoveAt(i);
                    print("Stop Event Reset Courutine");
                    StopCoroutine("EventReset");
                    break;
                }
            }

            
        }

        /// <summary>
        /// Every reported problem ends the script: the message is logged inside a color tag and
        /// Exit runs.
        /// </summary>
        private void DebugHelp(string debug)
        {
            Debug.Log("<color=#ec95e9>" + debug + "</color>");
            Exit();
        }

        private void OnDestroy()
        {
            Send -= OnSend;
        }
    }
}
