using UnityEngine;

namespace Forestry
{
	/// <summary>
	/// A help bubble: tapping it ends the current hint when its context allows deletion.
	/// </summary>
	public class BubleController : MonoBehaviour, IHelp {
		
        // Ссылка на объект родитель для текста помощи
        public Transform context;

        public TouchDispatcher touch;

        private bool destroy;

        private bool hide;

        private Help help;

		// Use this for initialization
		void Start () {
			touch.Touch += OnTouch;
			// Uses the first Help found in the scene, not necessarily the one that created this
			// bubble.
			help = FindObjectOfType<Help>();
		}

		void OnTouch()
		{
			if (help.GetHelpDeleting())
			{
            	help.Break();
			}
        }

        // Создаём контекст помощи
        public void Show(GameObject _context)
        {
            GameObject content = Instantiate(_context, context.position, context.rotation);
            content.transform.parent = context;
        }

        // Hide с аниацией (которая потом уничтожает объект)
		public void Hide(bool Destroy = true)
        {
            destroy = Destroy;
			GetComponent<Animator>().SetTrigger("End");
		}

        // открываем текст 
		public void Open()
        {
            destroy = true;
			GetComponent<Animator>().SetTrigger("Open");
		}

        // Объект уничтожиться (вызывается аниматором)
		private void End()
        {
			if (destroy)
			{
				Destroy(gameObject);
			}
		}

		private void OnDestroy()
        {
			if (touch != null)
			{
				touch.Touch -= OnTouch;
			}
		}
	}
}
