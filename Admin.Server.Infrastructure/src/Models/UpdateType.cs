/*
 * Defines the update kinds as an enum and maps each kind to three separate strings through
 * switch-based extension methods: a component string, an engine name, and the name from
 * GetRegEngineName. The three lookups share no table, so a new member needs a case added in each
 * switch that should know it, and any member without a case gets an empty string. Fixed HashSets
 * group the engine kinds and are built once, when the static class initialises.
 */
using System.Collections.Generic;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

/// <summary>
/// Values 0 to 13 are distinct. Program, VdfEngines64bitX64Bit and SigEnginesSysSec share values
/// with earlier members, so every switch treats them exactly like those members; for example,
/// Program.GetComponent() returns SERVER12.
/// </summary>
[System.Serializable]
public enum UpdateType
{
	ClientPgm = 0,
	MmsPgm = 1,
	BitDefender = 2,
	FProt = 3,
	Avast = 4,
	Avast5 = 5,
	WhiteList = 6,
	Exchange = 7,
	BB = 8,
	DalnoLio = 9,
	SysSec = 10,
	DALNOLIORemoteEngine = 11,
	BitDefender64Bit = 12,
	BitDefenderArm64 = 13,

	Program = MmsPgm,
	VdfEngines64bitX64Bit = BitDefender64Bit,
	SigEnginesSysSec = SysSec,
}

public static class UpdateTypeComponentExtensionClass
{
	/// <summary>
	/// Each distinct value from 0 to 13 has a case, so only a number outside that range, such as
	/// (UpdateType)20, reaches the default and yields an empty string rather than an exception.
	/// </summary>
	public static string GetComponent(this UpdateType val)
	{
		switch (val)
		{
			case UpdateType.ClientPgm:	        return "CLIENT";
			case UpdateType.MmsPgm:		        return "SERVER12";
			case UpdateType.BitDefender:        return "BD";
			// One member can get different strings from different lookups; FProt gives FPR here,
			// FP from GetEngineName and BaseFP from GetRegEngineName.
			case UpdateType.FProt:		        return "FPR";
			case UpdateType.Avast:		        return "AVAST";
			case UpdateType.Avast5:		        return "AVAST5";
			case UpdateType.WhiteList:	        return "SCANWL";
			case UpdateType.Exchange:	        return "EXCHG";
			case UpdateType.BB:		            return "BB";
			// The component string here is "GD_SIG", while GetEngineName returns "Northwind" and
			// GetRegEngineName "BaseDalnoLio". The three mappings are independent and each must be
			// kept up to date.
			case UpdateType.DalnoLio:		        return "GD_SIG";
            case UpdateType.SysSec:             return "SysSec";
            case UpdateType.DALNOLIORemoteEngine:  return "DALNOLIORemoteEngine";
			case UpdateType.BitDefender64Bit:	return "BD64"; 
			case UpdateType.BitDefenderArm64:	return "BD64Arm";
			default: 					        return "";	
		}
	}
}

public static class UpdateTypeEngineNameExtensionClass
{
	/// <summary>
	/// Only eight kinds have a case. ClientPgm, MmsPgm, WhiteList, Exchange, BB and SysSec fall to
	/// the default, so an empty result cannot tell them apart from an out-of-range value.
	/// </summary>
	public static string GetEngineName(this UpdateType val)
	{
		switch (val)
		{
			case UpdateType.BitDefender:       return "BD";
			case UpdateType.FProt:		       return "FP";
			case UpdateType.Avast:		       return "AVAST";
			case UpdateType.Avast5:		       return "AVAST5";
			case UpdateType.DalnoLio:		       return "Northwind";
            case UpdateType.DALNOLIORemoteEngine: return "DALNOLIO Remote Engine";
			case UpdateType.BitDefender64Bit:  return "BD64";
			case UpdateType.BitDefenderArm64:  return "BD64Arm";
            default:                           return "";	
		}
	}
}

public static class UpdateTypeRegEngineNameExtensionClass
{
	public static string GetRegEngineName(this UpdateType val)
	{
		switch (val)
		{
			// All three BD variants map to "BaseBD", so a reverse lookup from this string cannot
			// tell them apart. DALNOLIORemoteEngine has no case here and returns an empty string.
			case UpdateType.BitDefender:       return "BaseBD";
			case UpdateType.FProt:		       return "BaseFP";
			case UpdateType.Avast:		       return "BaseAvast";
			case UpdateType.Avast5:		       return "BaseAvast5";
			case UpdateType.DalnoLio:		       return "BaseDalnoLio";
			case UpdateType.BitDefender64Bit:  return "BaseBD";
			case UpdateType.BitDefenderArm64:  return "BaseBD";
            default:                           return "";	
		}
	}
}

/// <summary>
/// The sets nest: Engines64Bit lies inside EnginesActiveMMSSigDownloadA, which lies inside
/// EnginesSupportedA, and EnginesActiveMMSSigDownloadB lies inside EnginesSupportedB. HashSet makes
/// no promise about enumeration order.
/// </summary>
public static class UpdateTypeLists
{
	/// <summary>
	/// BitDefender, F-Prot
	/// </summary>
	public static readonly HashSet<UpdateType> EnginesSupportedA = new HashSet<UpdateType> {
		UpdateType.BitDefender,
		UpdateType.FProt,
		UpdateType.BitDefender64Bit,
		UpdateType.BitDefenderArm64
	};

	/// <summary>
	/// BitDefender
	/// </summary>
	public static readonly HashSet<UpdateType> EnginesActiveMMSSigDownloadA = new HashSet<UpdateType> {
		UpdateType.BitDefender,
		UpdateType.BitDefender64Bit,
		UpdateType.BitDefenderArm64
	};

	/// <summary>
	/// BitDefender, own engine
	/// </summary>
	public static readonly HashSet<UpdateType> EnginesTypes = new HashSet<UpdateType> {
		UpdateType.BitDefender,
		UpdateType.DalnoLio,
		UpdateType.BitDefender64Bit,
		UpdateType.BitDefenderArm64
	};

	/// <summary>
	/// AVAST, AVAST5, own engine
	/// </summary>
	public static readonly HashSet<UpdateType> EnginesSupportedB = new HashSet<UpdateType> {
		UpdateType.Avast,
		UpdateType.Avast5,
		UpdateType.DalnoLio
	};

	/// <summary>
	/// AVAST5, own engine
	/// </summary>
	public static readonly HashSet<UpdateType> EnginesActiveMMSSigDownloadB = new HashSet<UpdateType> {
		UpdateType.Avast5,
		UpdateType.DalnoLio
	};

	/// <summary>
	/// Bitdefender 64 bit
	/// </summary>
	public static readonly HashSet<UpdateType> Engines64Bit = new HashSet<UpdateType> {
		UpdateType.BitDefender64Bit,
		UpdateType.BitDefenderArm64
	};
}
