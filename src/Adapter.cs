/*
 * Wraps one network adapter's details, or a loopback placeholder when there is no network, as an
 * item for an adapter picker. The display and edit strings are computed once from the address and
 * its dotted mask. The private constructor leaves the two static factories as the only way to
 * create one.
 */
using System;

using CentralServer;

using Garvanex.Infrastructure.Annotations;

namespace Garvanex.Wizards.ServerSetupWizard
{
	public class Adapter
	{
		private Adapter()
		{
		}

		public string EditName { get; private set; }

		/// <summary>
		/// Returns the instance itself, so a binding on EditValue receives the whole Adapter rather
		/// than one of its strings.
		/// </summary>
		[UsedImplicitly]
		public Adapter EditValue
		{
			get { return this; }
		}

		public string IpAddress { get; private set; }

		public string IpAddressWithMask { get; private set; }

		public string ListName { get; private set; }

		private NetworkAdapterInformation NetworkAdapterInformation { get; set; }

		public static Adapter FromNetworkAdapterInformation(NetworkAdapterInformation adapter)
		{
			Adapter result = new Adapter();

			result.NetworkAdapterInformation = adapter;

			result.EditName = String.Format("{0}/{1}", adapter.IpAddress, CalculateBitCount(adapter.IpAddressMask));
			result.ListName = adapter.Title + " " + adapter.IpAddress + " [" + adapter.IpAddressMask + "]";
			result.IpAddress = adapter.IpAddress;
			result.IpAddressWithMask = String.Format("{0}/{1}", adapter.IpAddress, CalculateBitCount(adapter.IpAddressMask));

			return result;
		}

		public static Adapter NoNetwork()
		{
			return new Adapter
			{
				EditName = Garvanex.Wizards.Properties.Resources.Adapter_Default,
				ListName = Garvanex.Wizards.Properties.Resources.Adapter_Default,
				IpAddressWithMask = "127.0.0.1/8",
				IpAddress = "127.0.0.1"
			};
		}

		private static int CalculateBitCount(string mask)
		{
			int result = 0;

			foreach (var maskByteString in mask.Split('.'))
			{
				for (var maskByte = byte.Parse(maskByteString); maskByte != 0; maskByte >>= 1)
				{
					result += maskByte & 1;
				}
			}

			return result;
		}

	}
}
