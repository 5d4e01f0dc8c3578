/*
 * Chooses the icon resource for a report entry from its sender, state, error and whether it has
 * child entries. GetGlyphIcon maps these values to a resource key, and Convert looks that key up
 * in the application's resources with TryFindResource, which returns null when no resource has
 * that key. Senders not listed in the switch get the default key. The helper predicates group
 * states and errors so that several senders share one decision rule.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Converters
{
	using System;
	using System.Windows;

	using Database.Infrastructure;

	using Server.Infrastructure.Models;

	using TabReport = Server.Infrastructure.Models.TabReport;

	public class SenderToImageSourceConverter
	{
		/// <summary>
		/// Application.Current is dereferenced directly, so a running WPF Application must exist
		/// when this is called.
		/// </summary>
		public static object Convert(TabReport.Sender sender, TabReport.State state, TabReport.Error error, bool hasChildren)
		{
			var glyphName = GetGlyphIcon(sender, state, error, hasChildren);
			return Application.Current.TryFindResource(glyphName);
		}

		private static string GetGlyphIcon(TabReport.Sender sender, TabReport.State state, TabReport.Error error, bool hasChildren)
		{
			// Order inside a case matters: for on-demand scans a warning error wins over an info
			// error, and for real-time protection a quarantine-type state wins over having
			// children, so a quarantined archive entry still gets the quarantine glyph.
			switch (sender)
			{
				case TabReport.Sender.ManualScanner:
				case TabReport.Sender.TrafficMonitoring:
				case TabReport.Sender.ExchangeScanner:
					return "Vellenia-Glyph-Email";
				case TabReport.Sender.OnDemandScanner:
				{
					if (IsWarn(error))
					{
						return "Vellenia-Glyph-Warning_Alert";
					}
					else if (IsInfo(error))
					{
						return "Vellenia-Glyph-Info";
					}
					else
					{
						return "Vellenia-Glyph-Checkboxclose";
					}
				}
				case TabReport.Sender.WebExtensions:
				case TabReport.Sender.WebIntegrationSmartScan:
					return "Vellenia-Glyph-Info";
				case TabReport.Sender.ManagedSecureDelete:
					return "Vellenia-Glyph-Uninstall";
				case TabReport.Sender.PPXInstall:
					// Only the PPXDeployRequestInstall state selects the download glyph; every
					// other install state gets the deploy-job glyph.
					return IsPpxDeployRequestInstall(state) ? "Vellenia-Glyph-Clouddownload" : "Vellenia-Glyph-Deployjob";
				case TabReport.Sender.DeviceControl:
					return "Vellenia-Glyph-Stateblockeddevice";
				case TabReport.Sender.WebAccessControl:
					return "Vellenia-Glyph-Stateblockedcontent";
				case TabReport.Sender.FirewallAttack:
					return "Vellenia-Glyph-Stateblockedfirewall";
				case TabReport.Sender.BadUsb:
				case TabReport.Sender.AntiRansomware:
					return "Vellenia-Glyph-Stateunknown";
				case TabReport.Sender.BankGuard:
					return "Vellenia-Glyph-Bankguard";
				case TabReport.Sender.KeyboardGuard:
					return "Vellenia-Glyph-Keyboardguard";
				case TabReport.Sender.Firewall:
					return "Vellenia-Glyph-Statefirewallattack";
				case TabReport.Sender.SecuredMemory:
					// For secured memory, exploit, behavior, auto and smart-scan senders, a state
					// accepted by IsQuarantainState replaces the sender's own glyph with the
					// quarantine glyph.
					return IsQuarantainState(state) ? "Vellenia-Glyph-Quarantine" : "Vellenia-Glyph-Deepray";
				case TabReport.Sender.RealTimeProtection:
				{
					if (IsQuarantainState(state))
					{
						return "Vellenia-Glyph-Quarantine";
					}
					else if (hasChildren)
					{
						return "Vellenia-Glyph-Archive";
					}
					else
					{
						return "Vellenia-Glyph-Virusinfection";
					}
				}
				case TabReport.Sender.ExploitProtection:
				case TabReport.Sender.BehaviorProtection:
				{
					return IsQuarantainState(state) ? "Vellenia-Glyph-Quarantine" : "Vellenia-Glyph-Behaviorblocking";
				}
				case TabReport.Sender.AutoProtection:
				case TabReport.Sender.SmartScan:
				{
					return IsQuarantainState(state) ? "Vellenia-Glyph-Quarantine" : "Vellenia-Glyph-Shieldguard";
				}
				case TabReport.Sender.AmsiProtection:
				{
					return "Vellenia-Glyph-Amsiscriptprotection";
				}
				case TabReport.Sender.AdvFilter:
				case TabReport.Sender.AdvFilterHealthCheck:
				case TabReport.Sender.Communication:
				case TabReport.Sender.Configuration:
				case TabReport.Sender.LicenseInformation:
				case TabReport.Sender.TechData:
					return "Vellenia-Glyph-Server";
				case TabReport.Sender.Update:
					// Update entries show the warning glyph only for Retry or InSafemode errors;
					// every other error shares the glyph of an on-demand scan with neither warning
					// nor info error.
					return IsWarn(error) ? "Vellenia-Glyph-Warning_Alert" : "Vellenia-Glyph-Checkboxclose";
				case TabReport.Sender.ClientNetwork:
					return "Vellenia-Glyph-Network";
				default:
					return "Vellenia-Glyph-Question";
			}
		}

		private static bool IsKeyboardGuardAllowInstall(TabReport.State state)
		{
			return state == TabReport.State.KeyboardGuardKlFilterInstalled;
		}

		private static bool IsPpxDeployRequestInstall(TabReport.State state)
		{
			return state == TabReport.State.PPXDeployRequestInstall;
		}

		/// <summary>
		/// Errors treated as informational for on-demand scans; an error in neither this set nor
		/// IsWarn falls to the last glyph of that case.
		/// </summary>
		private static bool IsInfo(TabReport.Error error)
		{
			return error == TabReport.Error.InfectedButCleaned ||
				   error == TabReport.Error.InfectedQuarantined ||
				   error == TabReport.Error.InstallError ||
				   error == TabReport.Error.ScanCancelledProcessing;
		}

		/// <summary>
		/// Tested before IsInfo wherever both are used, so Retry and InSafemode always get the
		/// warning glyph.
		/// </summary>
		private static bool IsWarn(TabReport.Error error)
		{
			return error == TabReport.Error.Retry || error == TabReport.Error.InSafemode;
		}

		/// <summary>
		/// Includes removed, auto-removed, trashed and secured-memory states as well as quarantined
		/// ones, so any of these shows the quarantine glyph for the senders that test it.
		/// </summary>
		private static bool IsQuarantainState(TabReport.State state)
		{
			return state == TabReport.State.RemovedThreat ||
				   state == TabReport.State.AutoRemovedThreat ||
				   state == TabReport.State.QuarantinedThreat ||
				   state == TabReport.State.PuaRemoved ||
				   state == TabReport.State.PuaAutoRemoved ||
				   state == TabReport.State.PuaQuarantined ||
				   state == TabReport.State.SmartScanAutoRemovedThreat ||
				   state == TabReport.State.SmartScanAutoQuarantinedThreat ||
				   state == TabReport.State.ApplicationBlockedAndQuarantined ||
				   state == TabReport.State.MailFile ||
				   state == TabReport.State.TrashThreat ||
				   state == TabReport.State.ThreatDetectedAndSecuredMemory;
		}
	}
}
