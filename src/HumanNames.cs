/*
 * Builds a random character name by joining a prefix and a suffix drawn from gender-specific
 * enums, then rerolls until GameManager reports the name available or the retries run out.
 */
using System;
using UnityEngine;

public class HumanNames
{
	// Coded Generated Human Names
	public enum FemalePrefix { Ana, Ani, Ara, Lau, Age, Eleu, Pinn, Ena, 
		/// <summary>
		/// Each enum's trailing total member equals its count of name parts, so it must stay last.
		/// </summary>
		Erro, Flor, Ferr, Ger, Goi, Gar, Ihi, Jose, Kis, Lui, Mar,  Mad, Nar, Ore, Per, total}
	
	public enum FemaleSuffix { ka, orga, anea, ela, ama, elu, ja, sa, nes, sali, aia, erra, tsa, arra, ona, total}
	
	public enum MalePrefix { Ait, And, Arg, Byl, Dor, Este, Hurg, Zeke, Zel, Urt, Urd, San, Per, Oro, Loren, 
		Kosto, Ini, Har, Ger, Erra, Egi, Erro, Zer, total}	
	
	public enum MaleSuffix { ator, ere, esti, nod, nor, olin, olo, ondi, or, reu, riu, tol, ton, tor, tran, zuri, total}

	public static string GetNewName(Gender sex)
	{
		string generatedName = "";
		int attempts = 0;
		bool nameAvailable = false;
		// Get a Default Random name from the lists
		if (sex == Gender.female )
		{
			// Integer Random.Range excludes its upper bound, so total is never picked; for
			// FemalePrefix, total is 23, giving indices 0 to 22. Enum ToString yields the member
			// name, such as Ana plus orga.
			FemalePrefix firstName = (FemalePrefix) UnityEngine.Random.Range(0, (int)FemalePrefix.total);
			FemaleSuffix secondName = (FemaleSuffix) UnityEngine.Random.Range(0, (int)FemaleSuffix.total);
			generatedName = firstName.ToString() + secondName.ToString();
		}
		else
		{
			MalePrefix firstName = (MalePrefix) UnityEngine.Random.Range(0, (int)MalePrefix.total);
			MaleSuffix secondName = (MaleSuffix) UnityEngine.Random.Range(0, (int)MaleSuffix.total);
			generatedName = firstName.ToString() + secondName.ToString();
		}
		nameAvailable = GameManager.instance.IsNameAvailable(generatedName);	// Check the name isn't already chosen
		// Allows at most 10 rerolls after the first try, so 11 checks in all; if every one is
		// taken, the last generated name is returned anyway.
		while (attempts < 10 && !nameAvailable)		// Keep trying until available or maximum amount of retries
		{
			attempts++;
			if (sex == Gender.female )
			{
				FemalePrefix firstName = (FemalePrefix) UnityEngine.Random.Range(0, (int)FemalePrefix.total);
				FemaleSuffix secondName = (FemaleSuffix) UnityEngine.Random.Range(0, (int)FemaleSuffix.total);
				generatedName = firstName.ToString() + secondName.ToString();
			}
			else
			{
				MalePrefix firstName = (MalePrefix) UnityEngine.Random.Range(0, (int)MalePrefix.total);
				MaleSuffix secondName = (MaleSuffix) UnityEngine.Random.Range(0, (int)MaleSuffix.total);
				generatedName = firstName.ToString() + secondName.ToString();
			}
			nameAvailable = GameManager.instance.IsNameAvailable(generatedName);
		}
		return generatedName;
	}
}
