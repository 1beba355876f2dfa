// Stand-in for the Unibill billing plug-in (Unibiller, UnibillState): billing is not rebuilt here. It is
// ready at once, buys nothing (every product answers unpaid) and restores nothing.
using System;
using UnityEngine;

public enum UnibillState { SUCCESS }

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;

	public static void Initialise()
	{
		if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS);
	}

	public static void initiatePurchase(string productId) { Engine.Print("purchase " + productId + ": not paid"); }

	public static void restoreTransactions() { Engine.Print("restore: nothing to restore"); }

	public static int GetPurchaseCount(string productId) { return 0; }
}
