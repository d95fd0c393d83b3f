/*
 * Reveals a level's story one character at a time in a TextMeshPro text, page by page. OnEnable
 * copies six pages from story row selectedLevel - 1 and starts the first page. StartNextPara
 * either moves to the next page or, while a page is still typing, sets isCancel so the coroutine
 * stops and shows the whole page at once. In the page text, '}' opens a highlight colour, '_'
 * closes it, ';' opens size 24, '`' closes it, and '~' ends the story. Once the last page is
 * reached, Play replaces Next, and OnDisable resets the state for the next enable.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Nordatia
{
    public class TypeWritingEffect : MonoBehaviour
    {
        public TextMeshProUGUI txtComponenet;
        public AudioSource myAudioSOurce;
        public string[] myString;
        public string[] myStringCopy;
        public Sheet1 myStory;

        public bool isCancel;
        /// <summary>
        /// Seconds to wait after each visible character. doCancelEverything sets it to 0 and
        /// OnDisable restores it.
        /// </summary>
        private float delayTimer = 0.04f;
        /// <summary>
        /// -1 means no page has been shown yet. StartNextPara increments the index before typing,
        /// so the first page is index 0.
        /// </summary>
        private int currentSyntaxIndex = -1;
        int currentLevelNumber;
        public GameObject PlayButton, nextButton;
        /// <summary>
        /// The level whose story shows (set by its button, LevelStarsSetter.OpenLevel); Play loads it.
        /// </summary>
        public LevelStarsSetter levelToPlay;
        private bool isTyping;
        /// <summary>
        /// Set when a '~' is met or the next page starts with one. It blocks any further pages.
        /// </summary>
        private bool isErrorStringFound;
        private char storyEndChar = '~';
        private char highlightStartChar = '}';
        private char semiColon = ';';

        private void Awake()
        {
            // One slot for each of the Page_1 to Page_6 fields.
            myString = new string[6];
        }
        public void doCancelEverything()
        {
            isCancel = true;
            // isCancel is cleared when a page finishes, but the zero delay stays until OnDisable,
            // so later pages appear without pauses.
            delayTimer = 0;
        }

        void OnEnable()
        {
            // selectedLevel counts from 1 and the story rows count from 0, so selectedLevel 3
            // reads dataArray[2].
            currentLevelNumber = SaveDataController.GetSaveData().selectedLevel - 1;
            PlayButton.SetActive(false);
            nextButton.SetActive(true);
            myString[0] = myStory.dataArray[currentLevelNumber].Page_1;
            myString[1] = myStory.dataArray[currentLevelNumber].Page_2;
            myString[2] = myStory.dataArray[currentLevelNumber].Page_3;
            myString[3] = myStory.dataArray[currentLevelNumber].Page_4;
            myString[4] = myStory.dataArray[currentLevelNumber].Page_5;
            myString[5] = myStory.dataArray[currentLevelNumber].Page_6;

            StartNextPara();
        }

        /// <summary>
        /// The Play button shown after the last page.
        /// </summary>
        public void PlayLevel()
        {
            // Disabling this object first runs OnDisable, which clears the text and resets the
            // page index.
            gameObject.SetActive(false);
            levelToPlay.loadLevel(levelToPlay.LevelNumber);
        }

        void OnDisable()
        {
            isErrorStringFound = false;
            isCancel = false;
            delayTimer = 0.04f;
            txtComponenet.text = string.Empty;
            // Back to -1 so the StartNextPara call in OnEnable starts again at page 0.
            currentSyntaxIndex = -1;
            isTyping = false;
        }

        public void StartNextPara()
        {
            if (!isTyping)
            {
                // After the last page (index 5) or after the story end is found, a tap does
                // nothing.
                if (currentSyntaxIndex >= myString.Length - 1 || isErrorStringFound)
                {
                    return;
                }
                currentSyntaxIndex += 1;

                StopCoroutine(StartTypeWriting());
                StartCoroutine(StartTypeWriting());
            }
            else
            {

                // The loop sees this flag on its next check, and the code after the loop shows the
                // full page.
                isCancel = true;
            }
        }

        IEnumerator StartTypeWriting()
        {
            int currentIndex = 0;
            bool inColor = false;
            bool inSize = false;
            txtComponenet.text = string.Empty;
            isTyping = true;
            myAudioSOurce.Play();
            while (currentIndex < myString[currentSyntaxIndex].Length && !isCancel)
            {
                if (myString[currentSyntaxIndex][currentIndex].Equals(storyEndChar))
                {
                    isErrorStringFound = true;
                    break;
                }
                if (myString[currentSyntaxIndex][currentIndex].Equals(highlightStartChar))
                {
                    inColor = true;
                    // Appends an empty tag pair. Later characters are inserted before the closing
                    // tag, so they land inside it.
                    txtComponenet.text += "<color=#25FFADFF></color>";
                    currentIndex++;
                    continue;
                }

                if (myString[currentSyntaxIndex][currentIndex].Equals(semiColon))
                {
                    inSize = true;
                    txtComponenet.text += "<size=24></size>";
                    currentIndex++;
                    continue;
                }

                // The closing markers only clear the flag. Later characters are appended after the
                // closing tag already in the text.
                if (myString[currentSyntaxIndex][currentIndex].Equals('_'))
                {
                    inColor = false;
                    currentIndex++;
                    continue;
                }
                if (myString[currentSyntaxIndex][currentIndex].Equals('`'))
                {
                    inSize = false;
                    currentIndex++;
                    continue;
                }

                if (inColor || inSize)
                {
                    string tempText = txtComponenet.text;
                    // Eight is the length of "</color>" and seven that of "</size>", so the character
                    // lands inside the open highlight and size.
                    tempText = tempText.Insert(txtComponenet.text.Length - (inColor ? 8 : 0) - (inSize ? 7 : 0), myString[currentSyntaxIndex][currentIndex].ToString());
                    txtComponenet.text = tempText;
                }
                else
                {
                    txtComponenet.text += myString[currentSyntaxIndex][currentIndex];
                }

                currentIndex++;
                // Markers skip this wait, so only visible characters take time.
                yield return new WaitForSeconds(delayTimer);
            }

            // Looks ahead: if the next page begins with '~', this page is treated as the last one.
            if (myString.Length - 1 != currentSyntaxIndex)
            {
                if (myString[currentSyntaxIndex + 1][0].Equals(storyEndChar))
                {
                    isErrorStringFound = true;
                }
            }
            if (currentSyntaxIndex == myString.Length - 1 || isErrorStringFound)
            {
                PlayButton.SetActive(true);
                nextButton.SetActive(false);
            }
            if (isCancel)
            {
                // Swaps the markers for real tags and drops '~', so a cancelled page shows in
                // full. This overwrites the myString entry itself; OnEnable reloads it from the
                // story.
                myString[currentSyntaxIndex] = myString[currentSyntaxIndex].Replace(highlightStartChar.ToString(), "<color=#25FFADFF>");
                myString[currentSyntaxIndex] = myString[currentSyntaxIndex].Replace("_", "</color>");
                myString[currentSyntaxIndex] = myString[currentSyntaxIndex].Replace(semiColon.ToString(), "<size=24>");
                myString[currentSyntaxIndex] = myString[currentSyntaxIndex].Replace("`", "</size>");
                myString[currentSyntaxIndex] = myString[currentSyntaxIndex].Replace("~", string.Empty);
                txtComponenet.text = myString[currentSyntaxIndex];
            }
            if (myAudioSOurce.isPlaying)
            {
                myAudioSOurce.Stop();
            }
            // Clears both flags so the next StartNextPara starts a new page instead of cancelling.
            isCancel = false;
            isTyping = false;
        }
    }
}
