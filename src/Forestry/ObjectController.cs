namespace Forestry
{
    using Telravo;
    using UnityEngine;

    /// <summary>
    /// Target for animation events: clips call these public methods by name with string, int or
    /// float arguments.
    /// </summary>
    [AddComponentMenu("RALRALIX/ObjectController")]
    public class ObjectController : MonoBehaviour
    {
        public delegate void Messager(string s);

        public delegate void MessagerBool(string s, bool b);
        

        public event Messager AnimationEvent;
        public static event Messager SetAnimatorTriger;
        public static event MessagerBool SetAnimationBool; // Принимает bool для static событий
        public Transform[] targets; // Target для анимационных событий.
        public Object audioTarget;
        public Object[] functionTargets;
        // Флаги (объединеные условия)
        public bool overrideTapAnimation;
        public bool usingStaticSetAnimatorTriger;
        public bool usingStaticSetAnimationBool;

        private Animator animator; // Аниматор
        private FXController fx;// Спецэффекты (снежинки звезды)
        private AudioClipManager audioManager; //Аудиоменеджер
        private TouchDispatcher touch; // Для переназначения анимации TAP

        /// <summary>
        /// The animator is read in Awake so static events raised during other objects' Start calls
        /// already find it.
        /// </summary>
        private void Awake() // На месте сам патамушто дохуя путаницы иначи
        {
            animator = GetComponent<Animator>();
        }

        private void Start()
        {
            audioManager = FindObjectOfType<AudioClipManager>();
            fx = FindObjectOfType<FXController>();
            touch = GetComponent<TouchDispatcher>();

            // overrideTapAnimation needs a TouchDispatcher on the same object, or the subscription
            // throws.
            if (overrideTapAnimation)
            {
                touch.Touch += OnTouch;
            }
            if (usingStaticSetAnimatorTriger)
            {
                // Static events reach every subscribed instance in the scene, so one call sets the
                // trigger on all of them.
                SetAnimatorTriger += OnSetAnimatorTriger;
            }
            if (usingStaticSetAnimationBool)
            {
                SetAnimationBool += OnSetAnimationBool;
            }

        }

        public static void CallSetAnimatiorTriger(string s)
        {
            if (SetAnimatorTriger != null)
            {
                SetAnimatorTriger(s);
            }
        }

        public static void CallSetAnimationBool(string s, bool value)
        {
            if (SetAnimationBool != null)
            {
                SetAnimationBool(s, value);
            }
        }
        private void OnSetAnimationBool(string boolName, bool value)
        {
            animator.SetBool(boolName, value);
        }

        private void OnSetAnimatorTriger(string trigerName)
        {
            animator.SetTrigger(trigerName);
        }
        
        private void OnTouch()
        {
            animator.SetTrigger("Tap");
        }

        public void SetAnimationEvent(string param)
        {
            if (AnimationEvent != null)
            {
                AnimationEvent(param);
            }
        }

        public void SetBotEvent(string param)
        {
            // Raises a bot event with this object as the source. ScreenPlay may then use it as the
            // step's target.
            ScreenPlay.SendEvent(param, this.gameObject);
        }

        /// <summary>
        /// random is the chance of a blink per call. For example, 0.3 blinks about 3 times in 10
        /// calls.
        /// </summary>
        public void EyeBlinking(float random)
        {
            if (animator)
            {
                if (Random.value < random)
                {
                    animator.SetTrigger("Eye");
                }
            }
        }

        /// <summary>
        /// Expects "Trigger,chance", for example "Jump,0.25". The chance is read with a decimal point
        /// in any culture.
        /// </summary>
        public void PlayRandomeAnimation(string param)
        {
            string[] parts = param.Split(',');
            if (animator)
            {
                if (Random.value < float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture))
                {
                    animator.SetTrigger(parts[0]);
                }
            }
        }

        public void CallExitScene()
        {
            ExitScene.OnExitSceneEvent();
        }

        //One object = One audio clip
        public void PlayAudioName(string name)
        {
            // audioTarget must implement IAudio, otherwise the cast throws. It takes priority over
            // the scene's AudioClipManager.
            if (audioTarget != null)
            {
                ((IAudio)audioTarget).PlayAudio(name);
                return;
            }
            if (audioManager != null)
            {
                audioManager.PlayAudio(name, this.name);
                return;
            }
        }

        public void ShowHideThisAndChild(int show)
        {
            // Any value other than 1 hides the object.
            GetComponent<Renderer>().enabled = show == 1;
            SpriteRenderer[] childrens = GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer spr in childrens)
            {
                spr.GetComponent<Renderer>().enabled = show == 1;
            }
        }

        public void GetSorting(string layerName)
        {
            // Поучить из компненнта Sorting и попытаться задать layerName (были скрины в темные тейлы)
            Sorting sort = gameObject.GetComponent<Sorting>();
            if (sort == null)
            {
                Debug.LogWarning(name + " Не имеет компонента Sorting");
                return;
            }
            sort.SortingOverride(layerName,true);
        }

        public void SetBoolParametrAnimationFalse(string param)
        {
            animator.SetBool(param,false);
        }

        public void CreatFX(string param)
        {
            if (!fx)
            {
                return;
            }
            // The 8 letters of "Complete" are cut off and the rest is an index into targets.
            // "Complete2" uses targets[2].
            if (param.StartsWith("Complete"))
            {
                // 8 первых букв Complete цифру (id target) приводим и получаем номер объекта
                fx.CreatCompleteFx(targets[int.Parse(param.Substring(8))].position);
            }
        }
        // функция interface iFunction
        // передаём строку с параметрами через ","
        // первый параметр Id interface контроллера остальные параметры для метода Function
        public void SendFunction(string args)
        {
            // первый аргумент всегда Id объекта
            // остальные аргументы передаются в метод Function
            // parse
            string[] parts = args.Split(',');
            //functionTargets конвертируем в интерфейс и проверяем не вышли ли мы за пределы массива
            int targetId = int.Parse(parts[0]);
            // Out-of-range ids are ignored, but the whole array, id included, still goes to
            // Function.
            if (targetId >= 0 && targetId < functionTargets.Length)
            {
                //Запускаем функцию
                ((IFunction) functionTargets[targetId]).Function(parts);
            }
        }

        public void deleteThis()
        {
            Destroy(gameObject);
        }

        private void OnDestroy()
        {
            if (touch != null)
            {
                touch.Touch -= OnTouch;
            }

            // Removing a handler that was never added does nothing, so no flag check is needed.
            SetAnimatorTriger -= OnSetAnimatorTriger;
            SetAnimationBool -= OnSetAnimationBool;
        }

        
    }
}
