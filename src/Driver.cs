/*
 * Times a three-lap race and decides the end of the game. Start plans a countdown that calls
 * setCountDownOutput once a second, showing 3, 2, 1 and then "Los!", which starts lap timing here
 * and unlocks the Car. Each frame Update marks three checkpoint areas by this object's position.
 * It times the current lap, and it counts a lap when the finish area is reached with all
 * checkpoints passed. After the third lap it shows the result, hides its own car and shows the
 * back button.
 */
using UnityEngine;
using UnityEngine.UI;

public class Driver : MonoBehaviour
{
    public Text timeInfo1;
    public Text timeInfo2;
    public Text timeInfo3;
    public Text countdownInfo;
    public Text roundInfo;

    public Car car;
    public Car otherCar;

    public Button backButton;

    public AudioSource countdown123Sound;
    public AudioSource countdownGoSound;

    public bool singlePlayer;
    public Text resultInfo;

    private int round = 1;
    /// <summary>
    /// A value of 0 means the lap's start time has not been recorded yet.
    /// </summary>
    private float[] roundStartTimes = new float[3];
    private float countDownNumber = 3;
    private bool gameStarted;

    private bool checkpoint1Passed;
    private bool checkpoint2Passed;
    private bool checkpoint3Passed;

    private void Start()
    {
        for (int i = 0; i <= 2; i++)
        {
            roundStartTimes[i] = 0f;
        }
        Invoke("setCountDownOutput", 1.0f);
    }

    private void Update()
    {

        // Checkpoint flags are set even before the countdown ends, and they stay set until a lap
        // is counted.
        if(transform.position.x >= 14.5f && transform.position.x <= 20.5f && transform.position.z <= 30f && transform.position.z >= 27f)
        {
            checkpoint1Passed = true;
        }

        if (transform.position.x >= 6f && transform.position.x <= 10f)
        {
            if(transform.position.z >= 29f && transform.position.z <= 36f)
            {
                checkpoint2Passed = true;
            }
            if (transform.position.z >= 0f && transform.position.z <= 6f)
            {
                checkpoint3Passed = true;
            }
        }

        // The round <= 3 guard also keeps the index round - 1 inside the three-element array after
        // round becomes 4.
        if (gameStarted && round <= 3)
        {

            // The first frame of each lap stores its start time. For example, when round becomes
            // 2, roundStartTimes[1] takes the current Time.time.
            if (roundStartTimes[round - 1] == 0)
            {
                roundStartTimes[round - 1] = Time.time;
            }

            switch (round)
            {
                case 1:
                    timeInfo1.text = string.Format("Runde 1: {0:0.0} sec", Time.time - roundStartTimes[round - 1]);
                    break;
                case 2:
                    timeInfo2.text = string.Format("Runde 2: {0:0.0} sec", Time.time - roundStartTimes[round - 1]);
                    break;
                case 3:
                    timeInfo3.text = string.Format("Runde 3: {0:0.0} sec", Time.time - roundStartTimes[round - 1]);
                    break;
            }
        }

        // Needing all three flags stops a lap from counting by driving back and forth across the
        // finish strip.
        if (transform.position.x >= 20.0f && transform.position.x <= 30.0f && transform.position.z >= 12.0f && transform.position.z <= 13.0f && checkpoint1Passed && checkpoint2Passed && checkpoint3Passed)
        {
            countdownGoSound.Play();
            round++;
            checkpoint1Passed = false;
            checkpoint2Passed = false;
            checkpoint3Passed = false;
        }
        if(round <= 3)
        {
            if (gameStarted)
            {
                roundInfo.text = "Runde " + round + " / 3";
            }
            
        } else
        {
            if(!singlePlayer)
            {
                // The first car to finish is deactivated, so if the other car is still active,
                // this car finished first.
                if(otherCar.gameObject.activeSelf)
                {
                    resultInfo.color = Color.green;
                    resultInfo.text = "Gewonnen!";
                } else
                {
                    resultInfo.color = Color.red;
                    resultInfo.text = "Verloren!";
                }
            }
            
            // This runs every frame once round passes 3, so the result is set again each frame
            // while this object is still running.
            car.gameObject.SetActive(false);
            backButton.gameObject.SetActive(true);
        }
    }

    private void setCountDownOutput()
    {
        // countDownNumber starts at 3, so the numbers 3, 2 and 1 are shown one second apart. On
        // the fourth call it is 0 and the race starts.
        if(countDownNumber >= 1.0f)
        {
            countdownInfo.text = "" + countDownNumber;
            countDownNumber--;
            countdown123Sound.Play();
            Invoke("setCountDownOutput", 1.0f);
        } else
        {
            countdownInfo.text = "Los!";
            gameStarted = true;
            countdownGoSound.Play();
            // Clears the text a second later, so the Car must read "Los!" before then.
            Invoke("clearCountDownOutput", 1.0f);
        }
    }

    private void clearCountDownOutput()
    {
        countdownInfo.text = "";
    }
}
