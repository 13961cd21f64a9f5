/*
 * Keeps an object alive across scene loads that subscribes to Firebase Cloud Messaging's token and
 * message events in Start; both handlers only write a log line.
 */
using UnityEngine;
using Firebase.Messaging;


public class FirebaseMessaging : MonoBehaviour
{
    public void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        Firebase.Messaging.FirebaseMessaging.TokenReceived += OnTokenReceived;
        Firebase.Messaging.FirebaseMessaging.MessageReceived += OnMessageReceived;
    }



    public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        UnityEngine.Debug.Log("Received Registration Token");
    }

    public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        UnityEngine.Debug.Log("Received a new message from: " + e.Message.From);
    }
}
