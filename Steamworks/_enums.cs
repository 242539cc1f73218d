/*
 * Steamworks enums whose members carry explicit values, so reordering members leaves every number
 * unchanged; some are bit flags meant to be combined.
 */
using System;
using UnityEngine;

namespace Steamworks
{
	public enum AudioPlayback_Status
	{
		AudioPlayback_Undefined = 0,
		AudioPlayback_Playing = 1,
		AudioPlayback_Paused = 2,
		AudioPlayback_Idle = 3
	}

	public enum EAppReleaseState
	{
		k_EAppReleaseState_Unknown = 0,
		k_EAppReleaseState_Unavailable = 1,
		k_EAppReleaseState_Prerelease = 2,
		k_EAppReleaseState_PreloadOnly = 3,
		k_EAppReleaseState_Released = 4
	}

	/// <summary>
	/// Powers of two, so changes combine with bitwise OR, e.g. Left|Kicked = 2|8 = 10.
	/// </summary>
	[Flags]
	public enum EChatMemberStateChange
	{
		k_EChatMemberStateChangeEntered = 1,
		k_EChatMemberStateChangeLeft = 2,
		k_EChatMemberStateChangeDisconnected = 4,
		k_EChatMemberStateChangeKicked = 8,
		k_EChatMemberStateChangeBanned = 16
	}

	[Flags]
	public enum EChatSteamIDInstanceFlags
	{
		/// <summary>
		/// The low 12 bits (4095) hold the instance; the flags below use bits 19, 18 and 17, so
		/// they never overlap it.
		/// </summary>
		k_EChatAccountInstanceMask = 4095,
		k_EChatInstanceFlagClan = 524288,
		k_EChatInstanceFlagLobby = 262144,
		k_EChatInstanceFlagMMSLobby = 131072
	}

	public enum ECheckFileSignature
	{
		/// <summary>
		/// Invalid is 0, so a default-initialized value reads as an invalid signature.
		/// </summary>
		k_ECheckFileSignatureInvalidSignature = 0,
		k_ECheckFileSignatureValidSignature = 1,
		k_ECheckFileSignatureFileNotFound = 2,
		k_ECheckFileSignatureNoSignaturesFoundForThisApp = 3,
		k_ECheckFileSignatureNoSignaturesFoundForThisFile = 4
	}

	public enum EGamepadTextInputLineMode
	{
		k_EGamepadTextInputLineModeSingleLine = 0,
		k_EGamepadTextInputLineModeMultipleLines = 1
	}

	public enum EGamepadTextInputMode
	{
		k_EGamepadTextInputModeNormal = 0,
		k_EGamepadTextInputModePassword = 1
	}

	public enum EGCResults
	{
		/// <summary>
		/// OK is 0, so a default-initialized value reads as success.
		/// </summary>
		k_EGCResultOK = 0,
		k_EGCResultNoMessage = 1,
		k_EGCResultBufferTooSmall = 2,
		k_EGCResultNotLoggedOn = 3,
		k_EGCResultInvalidMessage = 4
	}
}
