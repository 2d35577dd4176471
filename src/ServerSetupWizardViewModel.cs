/*
 * View model for a server setup wizard. Initialize loads locales, network adapters, the product
 * type and any existing local server config, then picks defaults and decides which fields apply.
 * It ends on either the ServerSetup or the ServerSetupFailed step. Validation rules only bite
 * while StepKind is ServerSetup. SetupCommand validates, asks for confirmation before a reset, and
 * then either stops services, configures and restarts them, or only starts services and exits.
 * CancelCommand reruns Initialize from scratch, and Step counts each AdvanceStep after it is set
 * back to 1.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Forms;

using CentralServer;

using Garvanex.Controls;
using Garvanex.Data.Localization;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Validation;
using Garvanex.Resources;
using Garvanex.Wizards.Infrastructure.Tools;

using Ralsavel.Diagnostics;

namespace Garvanex.Wizards.ServerSetupWizard
{
	public class ServerSetupWizardViewModel : DialogViewModel
	{
		/// <summary>
		/// Holds one lookup entry per ConnectionType enum value, built once in the constructor.
		/// </summary>
		public readonly BindingList<ILookupEntry> ConnectionTypes;

		private Adapter _adapter;
		private ConnectionType _connectionType;
		private string _internetIp;
		private bool _isReset;
		private int _lcid;
		private string _name;
		private int _port;

		public ServerSetupWizardViewModel()
		{
			ConnectionTypes = new BindingList<ILookupEntry>(
				Utils.ToLookupEntries(EnumHelpers.GetEnumValues<ConnectionType>())
					.Cast<ILookupEntry>()
					.ToList());

			Adapters = new BindingList<Adapter>();
			Locales = new BindingList<ILookupEntry>();

			// Setup and cancel are disabled only while StepKind is ServerSetupCompleting, that is,
			// during the awaited configuration; exit has no such check.
			SetupCommand = new HardCommand(ExecuteSetupCommand, CanExecuteSetupCommand);
			CancelCommand = new HardCommand(ExecuteCancelCommand, CanExecuteCancelCommand);
			ExitCommand = new HardCommand(ExecuteExitCommand);

			// A name is required only when the product type shows one, which means SecretAlarm or
			// VolaSystem and not NotSet.
			AddValidationRule(
				() => Name, () => this,
				x => x.StepKind != ServerSetupWizardStepViewKind.ServerSetup ||
				     !x.HasName ||
				     !String.IsNullOrWhiteSpace(x.Name),
				x => Wizards.Properties.Resources.ServerSetupWizardViewModel_ValidationRule_Name_Empty);

			// Zero is rejected explicitly on top of IsValidPort.
			AddValidationRule(
				() => Port, () => this,
				x => x.StepKind != ServerSetupWizardStepViewKind.ServerSetup ||
				     ValidationHelpers.IsValidPort(x.Port) && x.Port != 0,
				x => Wizards.Properties.Resources.ServerSetupWizardViewModel_ValidationRule_Port_OutOfRange);

			// An unconfigured server needs an adapter, because InitializeServer builds the saved
			// connection from it.
			AddValidationRule(
				() => Adapter, () => this,
				x => x.StepKind != ServerSetupWizardStepViewKind.ServerSetup ||
				     IsConfigured ||
				     Adapter != null,
				x => Wizards.Properties.Resources.ServerSetupWizardViewModel_ValidationRule_Adapter_Empty);

			// An internet address is required only for a fresh server whose product type has a
			// connection and whose connection type is LanInternet, the one type whose internet
			// address row is shown and whose typed address is saved.
			AddValidationRule(
				() => InternetIp, ()=>this,
				x => x.StepKind != ServerSetupWizardStepViewKind.ServerSetup ||
				     IsConfigured ||
				     !HasConnection ||
				     ConnectionType != ConnectionType.LanInternet ||
				     x.InternetIp != null && ValidationHelpers.IsValidHostName(x.InternetIp),
				x => Wizards.Properties.Resources.ServerSetupWizardViewModel_ValidationRule_InternetIp_IsInvalid);

			// Initialize catches its own failures, so a failed load opens the wizard on
			// ServerSetupFailed instead of throwing from the constructor.
			Initialize();
		}

		[TrackChanges]
		public Adapter Adapter
		{
			get { return _adapter; }
			[UsedImplicitly]set { SetProperty(ref _adapter, value); }
		}

		public BindingList<Adapter> Adapters { get; } 

		public ICommand CancelCommand { get; private set; }

		[TrackChanges]
		public ConnectionType ConnectionType
		{
			get { return _connectionType; }
			set { SetProperty(ref _connectionType, value); }
		}

		public ICommand ExitCommand { get; private set; } 

		[NotifyPropertyChanged(false)]
		public String FailureReason { get; private set; }

		[NotifyPropertyChanged(false)]
		public Boolean HasConnection { get; private set; }

		[NotifyPropertyChanged(false)]
		public Boolean HasName { get; private set; }

		[TrackChanges]
		public String InternetIp
		{
			get { return _internetIp; }
			[UsedImplicitly]
			set { SetProperty(ref _internetIp, value); }
		}

		[NotifyPropertyChanged(false)]
		public Boolean IsConfigured { get; private set; }

		[TrackChanges]
		public Boolean IsReset
		{
			get { return _isReset; }
			[UsedImplicitly]
			set { SetProperty(ref _isReset, value); }
		}

		[NotifyPropertyChanged(false)]
		public Boolean IsResettable { get; private set; }

		[TrackChanges]
		public String Name
		{
			get { return _name; }
			[UsedImplicitly]
			set { SetProperty(ref _name, value); }
		}

		[TrackChanges]
		public Int32 Port
		{
			get { return _port; }
			[UsedImplicitly]
			set { SetProperty(ref _port, value); }
		}

		[NotifyPropertyChanged(false)]
		public ProductTypes ProductType { get; private set; }

		public ICommand SetupCommand { get; private set; }

		[NotifyPropertyChanged(false)]
		public Int32 Step { get; private set; }

		[NotifyPropertyChanged(false)]
		public ServerSetupWizardStepViewKind StepKind { get; private set; }

		public BindingList<ILookupEntry> Locales { get; }

		[TrackChanges]
		public Int32 Lcid
		{
			get { return _lcid; }
			set { SetProperty(ref _lcid, value); }
		}

		/// <summary>
		/// Осуществляет конфигурирование сервера
		/// </summary>
		public void ConfigureServer()
		{
			// Переинициализация сервера
			if (IsConfigured && IsResettable && IsReset)
			{
				ReinitializeServer();
				return;
			}

			if (IsConfigured)
			{
				UpdateServerConfig();
				return;
			}

			InitializeServer();
		}

		/// <summary>
		/// Осуществляет конфигурирование сервера
		/// </summary>
		private async Task ConfigureServerAsync()
		{
			// Выключаем службы на время конфигурировния
			await Task.Run(() => ServerHelpers.StopAllServices());

			// The exception is held back rather than rethrown at once, so services are started
			// again even when configuration fails; it is rethrown afterwards.
			Exception exception = null;

			try
			{
				ConfigureServer();
			}
			catch (Exception e)
			{
				exception = e;

				Trace.Write(e);
			}

			await Task.Run(() => ServerHelpers.TryStartAllServices(true));

			if (exception != null)
			{
				throw exception;
			}
		}

		/// <summary>
		/// Step starts at 1, so completing makes it 2 and completed makes it 3, or failed makes it
		/// 3 instead.
		/// </summary>
		private void AdvanceStep(ServerSetupWizardStepViewKind stepViewKind)
		{
			StepKind = stepViewKind;

			Step++;
		}
		
		private Boolean CanExecuteCancelCommand()
		{
			return StepKind != ServerSetupWizardStepViewKind.ServerSetupCompleting;
		}

		private Boolean CanExecuteSetupCommand()
		{
			return StepKind != ServerSetupWizardStepViewKind.ServerSetupCompleting;
		}

		private void ExecuteCancelCommand()
		{
			Initialize();
		}

		private void ExecuteExitCommand()
		{
			Close(false);
		}

		private async void ExecuteSetupCommand()
		{
			if (!Validate())
			{
				RaiseValidationError();

				return;
			}

			// Попытка инициализации базы существующего сервера -- надо спросить
			if (IsReset)
			{
				// Any answer other than Yes returns before anything is changed, and UpdateState is
				// skipped on that path.
				var result = DialogUtils.ShowConfirmation(Properties.Resources.ServerSetupWizardViewModel_ConfirmReset_Question,
					Properties.Resources.ServerSetupWizardViewModel_ConfirmReset_Info,
					Properties.Resources.ServerSetupWizardViewModel_ConfirmReset_Caption);

				if (result != DialogResult.Yes)
				{
					return;
				}
			}

			// Удаляем лишние символы из названия сервера
			if (HasName)
			{
				// Name is trimmed before GetHasChanges, so a name that differs only in surrounding
				// spaces does not count as a change.
				Name = Name.Trim();
			}

			// Новая конфигурация или заменить существующую настройку
			if (!IsConfigured || GetHasChanges())
			{
				// When CheckServer returns false nothing is configured and the wizard stays on the
				// setup step; only UpdateState runs.
				if (ServerHelpers.CheckServer())
				{
					// Closing is blocked while services are stopped and reconfigured, and the
					// finally block restores it even on failure.
					CanClose = false;

					try
					{
						// Moving to ServerSetupCompleting before the first await is what disables
						// setup and cancel through their can-execute checks.
						AdvanceStep(ServerSetupWizardStepViewKind.ServerSetupCompleting);

						Update();

						// The preferred culture is saved before configuration starts, so it stays
						// set even if ConfigureServerAsync throws.
						CultureInfoConfiguration.SetServerPreferredCultureInfo(Lcid);

						await ConfigureServerAsync();

						AdvanceStep(ServerSetupWizardStepViewKind.ServerSetupCompleted);

						Update();
					}
					catch (Exception x)
					{
						// Records the message and advances to ServerSetupFailed.
						ProcessException(x);
					}
					finally
					{
						CanClose = true;

						Update();
					}
				}
			}
			// Просто запуск сервера
			else
			{
				// The server is configured and nothing tracked has changed, so the services are
				// only started and the dialog closes on success.
				CanClose = false;

				try
				{
					await Task.Run(() => ServerHelpers.TryStartAllServices(true));

					AdvanceStep(ServerSetupWizardStepViewKind.ServerSetupCompleted);

					// CanClose is restored before ExecuteExitCommand requests the close, rather
					// than waiting for the finally block.
					CanClose = true;

					Update();

					ExecuteExitCommand();
				}
				catch (Exception x)
				{
					ProcessException(x);
				}
				finally
				{
					CanClose = true;

					Update();
				}
			}

			UpdateState();
		}

		private String GetDefaultServerName()
		{
			// Reads the product type again from InformationHelper; SecretAlarm gets the global
			// default name, every other type the ordinary one.
			var serverProductType = InformationHelper.GetServerProductType();

			return serverProductType != ProductTypes.SecretAlarm
				? UiGlobals.ToUi("[DefaultServerName]")
				: UiGlobals.ToUi("[DefaultGlobalServerName]");
		}

		private void Initialize()
		{
			Caption = Wizards.Properties.Resources.ServerSetupWizardViewModel_Caption;

			Step = 1;

			try
			{
				// Fill locale list
				using(Locales.SuspendListChangedEvents())
				{
					Locales.Clear();

					foreach (var cultureInfo in CultureInfoConfiguration
						.GetUserAvailableCultureInfos()
						.OrderBy(x => x.DisplayName))
					{
						var entry = new LookupEntry<int>(cultureInfo.LCID, cultureInfo.DisplayName);

						Locales.Add(entry);
					}
				}

				// The server's saved culture becomes the selected locale.
				Lcid = CultureInfoConfiguration.GetServerPreferredCultureInfo().LCID;

				using (Adapters.SuspendListChangedEvents())
				{
					Adapters.Clear();

					foreach (var networkAdapterInformation in InformationHelper.GetNetworkAdapters())
					{
						if (networkAdapterInformation.IpAddress == "0.0.0.0")
						{
							continue;
						}

						Adapters.Add(ServerSetupWizard.Adapter.FromNetworkAdapterInformation(networkAdapterInformation));
					}
				}

				// FromNetworkAdapterInformation always yields a non-blank "address/bits" string,
				// so this picks the first listed adapter. It is null when no adapter qualified,
				// and the adapter rule accepts that only for a configured server.
				Adapter = Adapters.FirstOrDefault(x => !String.IsNullOrWhiteSpace(x.IpAddressWithMask));

				ProductType = InformationHelper.GetServerProductType();

				LocalServerConfigData localServerConfig;

				try
				{
					// A failed read of the local config is treated like a missing one, which sends
					// the wizard down the fresh-setup path.
					localServerConfig = InformationHelper.GetServerLocalConfig();
				}
				catch (Exception)
				{
					localServerConfig = null;
				}

				// Есть настройка
				if (localServerConfig != null)
				{
					IsConfigured = true;

					// Writes the backing fields directly, bypassing SetProperty; the ResetChanges
					// call below then takes these loaded values as the baseline.
					_port = localServerConfig.Port;
					_name = localServerConfig.Name;
				}
				else
				{
					IsConfigured = false;

					// A fresh server starts with port 60554 and the product's default name.
					_port = 60554;
					_name = GetDefaultServerName();
				}

				// NotSet has no name or connection and is resettable only when already configured.
				// SecretAlarm has both a name and a connection, and VolaSystem has only a name.
				// Any other value throws and ends in ServerSetupFailed through the catch below.
				switch (ProductType)
				{
					case ProductTypes.NotSet:
						HasName = false;
						HasConnection = false;

						IsResettable = IsConfigured;
						break;

					case ProductTypes.SecretAlarm:
						HasName = true;
						HasConnection = true;

						IsResettable = false;
						break;

					case ProductTypes.VolaSystem:
						HasName = true;
						HasConnection = false;

						IsResettable = false;
						break;

					default:
						throw new Exception("Unable to determine product type.");
				}

				StepKind = ServerSetupWizardStepViewKind.ServerSetup;

				// Taking the baseline after loading means GetHasChanges in ExecuteSetupCommand
				// reports only the user's later edits.
				ResetChanges();
			}
			catch (CSException x)
			{
				StepKind = ServerSetupWizardStepViewKind.ServerSetupFailed;

				FailureReason = CSException.GetErrorMessage(x.ErrorCode);
			}
			catch (Exception x)
			{
				StepKind = ServerSetupWizardStepViewKind.ServerSetupFailed;

				FailureReason = x.Message;
			}

			UpdateState();
		}

		/// <summary>
		/// Осуществляет начальную инициализацию сервера
		/// </summary>
		private void InitializeServer()
		{
			// Имя и порт сервера устанавливаются в любом случае
			InformationHelper.InitializeServerDatabase(Guid.NewGuid(), _port, _name);

			// Если серверная программа, то и канал надо сохранить
			if (ProductType == ProductTypes.SecretAlarm)
			{
				var adapter = Adapter ?? ServerSetupWizard.Adapter.NoNetwork();
				String serverAddress;
				String inetAddress;

				// For Internet the adapter address becomes the internet address and no server
				// subnet is stored; otherwise the adapter subnet is stored, for LanInternet together
				// with the typed and validated InternetIp.
				if (ConnectionType == ConnectionType.Internet)
				{
					serverAddress = null;
					inetAddress = adapter.IpAddress;
				}
				else
				{
					serverAddress = adapter.IpAddressWithMask;
					inetAddress = ConnectionType == ConnectionType.LanInternet ? InternetIp : null;
				}

				// The connection is named after the server, so a server named "Main" saves "Main
				// network".
				InformationHelper.SaveConnection(_name + " network", serverAddress, inetAddress, _port, 8080, _port, 8080);
			}

			// Если клиентская программа, то сохраняем соединение с локальной машиной
			else if (ProductType == ProductTypes.VolaSystem)
			{
				// VolaSystem saves a connection with no name and no server address, and an empty
				// internet address.
				InformationHelper.SaveConnection(null, null, String.Empty, _port, 8080, _port, 8080);
			}
		}

		private void ProcessException(Exception ex)
		{
			if (ex != null)
			{
				Trace.Write(ex);
			}

			// A null exception is formatted with an empty message.
			var message = ex != null ? ex.Message : String.Empty;

			FailureReason = String.Format(Wizards.Properties.Resources.ServerSetupWizardViewModel_ProcessResult_Failure_Format, message);

			AdvanceStep(ServerSetupWizardStepViewKind.ServerSetupFailed);
		}

		/// <summary>
		/// Осуществляет переинициализацию сервера
		/// </summary>
		private void ReinitializeServer()
		{
			InformationHelper.ReInitializeServerDatabase(Guid.NewGuid(), _port, _name, true, true);
		}

		/// <summary>
		/// Осуществляет обновление конфигурации сервера
		/// </summary>
		private void UpdateServerConfig()
		{
			// The name is written only for product types that show it, while the port is always
			// written. The connection port is updated for SecretAlarm and VolaSystem but not for
			// NotSet.
			if (HasName)
			{
				InformationHelper.SetServerName(_name);
			}

			InformationHelper.SetServerPort(_port);

			var productType = InformationHelper.GetServerProductType();

			if (productType == ProductTypes.SecretAlarm || productType == ProductTypes.VolaSystem)
			{
				InformationHelper.UpdateConnectionVmsPort(_port);
			}
		}
	}
}
