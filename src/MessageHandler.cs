/*
 * Shows a timed message through a static ShowMessage action handled by a single instance kept
 * across scene loads. Each new message stops the previous display, removes objects tagged Message
 * and spawns the prefab with the text. The prefab is destroyed after a time based on the text's
 * length.
 */
using UnityEngine;
using System.Collections;
using TMPro;

namespace Scrpts
{
    public class MessageHandler : MonoBehaviour
    {
        public static MessageHandler Instance;
        public static System.Action<string> ShowMessage;

        [SerializeField] private GameObject messagePrefab;

        Coroutine ShowMessageProcessCoroutine;

        private void Awake()
        {
            // A second instance destroys itself before subscribing, so only the kept one reacts,
            // and OnDestroy unsubscribes only that one.
            if (Instance != null)
            {
                Destroy(gameObject);
                return;
            }

            DontDestroyOnLoad(gameObject);
            Instance = this;
            ShowMessage += OnShowMessage;
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                ShowMessage -= OnShowMessage;
            }
        }

        private void OnShowMessage(string message)
        {
            if (ShowMessageProcessCoroutine != null)
            {
                StopCoroutine(ShowMessageProcessCoroutine);
            }

            foreach (GameObject message_object in GameObject.FindGameObjectsWithTag("Message"))
            {
                Destroy(message_object.gameObject);
            }

            ShowMessageProcessCoroutine = StartCoroutine(ShowMessageProcess(message));
        }

        private IEnumerator ShowMessageProcess(string message)
        {
            GameObject _message = Instantiate(messagePrefab, Vector3.zero, Quaternion.identity);
            _message.transform.GetChild(0).GetChild(0).GetComponent<TMP_Text>().text = message;

            // One second per ten characters: 25 characters stay 2.5 seconds, and an empty message
            // is destroyed with no delay.
            float lifeTime = message.Length / 10f;

            Destroy(_message, lifeTime);
            yield return new WaitForSeconds(lifeTime);

            ShowMessageProcessCoroutine = null;
        }

    }
}
