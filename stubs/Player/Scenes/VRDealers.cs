// Stand-in for Unity's scenes: the dealer parts of the VR showroom scene (VR.cs calls it last): the dealer list's two
// rows of bars (one hidden bar each, which AgencyCanvas clones) and its first page marker, reached by child index;
// the dealer panels, hidden until opened; and the voice-command microphone, which nothing else adds.
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        internal static void VRDealers()
        {
            // The dealer canvas is MainCanvas's last child, which ENV_VR leaves out of the menus hidden in the car.
            Transform canvas = GameObject.Find("MainCanvas").transform;
            canvas.Find("MainMenuCanvas");
            Transform agency = canvas.Find("AgencyCanvas");
            agency.SetAsLastSibling();
            agency.Find("Agency/middle/Row_1/item_0").gameObject.SetActive(false);
            agency.Find("Agency/middle/Row_2/item_0").gameObject.SetActive(false);
            agency.Find("Agency/bottom/Pages/Page_1");
            foreach (string panel in new[] { "Agency", "ReminderAndWaitting", "RecordVoice", "Chatting" })
                agency.Find(panel).gameObject.SetActive(false);
            GameObject.Find("Environment_Exhi/Control/VoiceRecognition").AddComponent<MicrophoneInput>();
        }
    }
}
