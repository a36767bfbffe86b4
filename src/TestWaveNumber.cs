using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TestWaveNumber: MonoBehaviour
{
    private void Update()
    {
        this.timeCounter += 1 * Time.deltaTime;
        this.waveNumberLabel.text = this.waveIndex.ToString();

        // waveLengths holds seconds per wave: entry N-1 is wave N's length, so one entry is needed
        // per wave reached. Past the last entry the count stops.
        if(this.waveIndex <= this.waveLengths.Count && this.timeCounter  > this.waveLengths[this.waveIndex-1] )
        {
            this.timeCounter = 0;
            this.waveIndex++;
        }
    }

    public float timeCounter= 0f;
    public int waveIndex = 1;
    public List<int> waveLengths = new List<int>();

    public Text waveNumberLabel;
}
