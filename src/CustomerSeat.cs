/*
 * Tracks whether special customers sit next to this seat, using counts kept from broadcast enter
 * and exit events. A neighbour is a seat numbered one below or one above. Each flag clears only
 * when its count returns to zero. For example, seat 3 with yakuza at seats 2 and 4 has a count of
 * 2, and it stays near until both have left. bowlInSeat is incremented by customers when they
 * start eating.
 */
using UnityEngine;

public class CustomerSeat : MonoBehaviour 
{
	public int seatNumber;

    public bool yakuzaIsNear, monkIsNear, sumoIsNear, idolIsNear;

    public int bowlInSeat;

    public int customerInSeat;

    //Yakuza Counter
    private int yakuzaCount;

    //Monk Counter
    private int monkCount;

    //Sumo Counter
    private int sumoCount;

    //Idol Counter
    private int idolCount;

    void OnEnable()
    {
        EventsManager.onYakuzaEnterE += OnYakuzaEnter;
        EventsManager.onYakuzaExitE += OnYakuzaExit;

        EventsManager.onMonkEnterE += OnMonkEnter;
        EventsManager.onMonkExitE += OnMonkExit;

        EventsManager.onSumoEnterE += OnSumoEnter;
        EventsManager.onSumoExitE += OnSumoExit;

        EventsManager.onIdolEnterE += OnIdolEnter;
        EventsManager.onIdolExitE += OnIdolExit;
    }
    
    void OnDisable()
    {
        EventsManager.onYakuzaEnterE -= OnYakuzaEnter;
        EventsManager.onYakuzaExitE -= OnYakuzaExit;

        EventsManager.onMonkEnterE -= OnMonkEnter;
        EventsManager.onMonkExitE -= OnMonkExit;

        EventsManager.onSumoEnterE -= OnSumoEnter;
        EventsManager.onSumoExitE -= OnSumoExit;

        EventsManager.onIdolEnterE -= OnIdolEnter;
        EventsManager.onIdolExitE -= OnIdolExit;
    }

    void OnYakuzaEnter (int yakuzaSeat)
    {
    	if(this.seatNumber == yakuzaSeat - 1 || this.seatNumber == yakuzaSeat + 1)
    	{
    		yakuzaCount++;
    		this.yakuzaIsNear = true;
    	}
    }

    void OnYakuzaExit (int yakuzaSeat)
    {
    	if(this.seatNumber == yakuzaSeat - 1 || this.seatNumber == yakuzaSeat + 1)
    	{
    		yakuzaCount--;
    	}

    	// Checked even when the exit was not adjacent, which matters only once the count has
    	// already reached zero.
    	if(yakuzaCount == 0)
    	{
    		this.yakuzaIsNear = false;
    	}
    }

    void OnMonkEnter (int monkSeat)
    {
    	if(this.seatNumber == monkSeat - 1 || this.seatNumber == monkSeat + 1)
    	{
    		monkCount++;
    		this.monkIsNear = true;
    	}
    }

    void OnMonkExit (int monkSeat)
    {
    	if(this.seatNumber == monkSeat - 1 || this.seatNumber == monkSeat + 1)
    	{
    		monkCount--;
    	}

    	if(monkCount == 0)
    	{
    		this.monkIsNear = false;
    	}
    }

    void OnSumoEnter (int firstSeat, int secondSeat)
    {
    	// A sumo covers two seats, so its neighbours are left of the first seat and right of the
    	// second.
    	if(this.seatNumber == firstSeat - 1 || this.seatNumber == secondSeat + 1)
    	{
    		sumoCount++;
    		this.sumoIsNear = true;
    	}
    }

    void OnSumoExit (int firstSeat, int secondSeat)
    {
    	if(this.seatNumber == firstSeat - 1 || this.seatNumber == secondSeat + 1)
    	{
    		sumoCount--;
    	}

    	if(sumoCount == 0)
    	{
    		this.sumoIsNear = false;
    	}
    }

    /// <summary>
    /// Idol events carry no seat, so every seat counts every idol.
    /// </summary>
    void OnIdolEnter ()
    {
    	idolCount++;
		this.idolIsNear = true;
    }

    void OnIdolExit ()
    {
    	idolCount--;

    	if(idolCount == 0)
    	{
    		this.idolIsNear = false;
    	}
    }
}
