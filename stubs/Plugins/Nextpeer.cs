// Stand-in of the Nextpeer SDK: not supported here, never in a tournament; reports go nowhere.
using System;
using UnityEngine;

public class NPTournamentStartDataContainer
{
	public bool TournamentIsGameControlled;
	public string TournamentUUID;
}

public static class Nextpeer
{
	/// <summary>
	/// Never raised here, while the SDK raises them as its dashboard closes or a tournament starts.
	/// </summary>
	public static event Action DashboardDidDisappear;
	public static event Action<NPTournamentStartDataContainer> DidTournamentStartWithDetails;

	public static bool IsNextpeerSupported()
	{
		return false;
	}

	public static bool IsCurrentlyInTournament()
	{
		return false;
	}

	public static void LaunchDashboard()
	{
		Debug.Log("Nextpeer: dashboard not available");
	}

	public static void ReportScoreForCurrentTournament(uint score)
	{
	}

	public static void ReportForfeitForCurrentTournament()
	{
	}

	public static void ReportControlledTournamentOverWithScore(uint score)
	{
	}
}
