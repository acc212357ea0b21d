/*
 * Maps data object types to the view model types that display them and creates a new view model on
 * request. The static constructor fills the map once before first use.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using cytarel.elm.data.data;
using cytarel.elm.transmitter.gui.views.viewmodels;

namespace cytarel.elm.transmitter.gui.views.common
{
	public static class Resolver
	{
		private static readonly Dictionary<Type, Type> Mappings = new Dictionary<Type, Type>();

		static Resolver()
		{
			InitMappings();
		}

		public static object Resolve(Type type)
		{
			// Lookup uses the exact runtime type, so subclasses of a mapped type give null; each
			// hit builds a new instance through the parameterless constructor.
			if (Mappings.TryGetValue(type, out var viewType))
			{
				return Activator.CreateInstance(viewType);
			}
			return null;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static object Resolve(object obj)
		{
			// obj must not be null, since its runtime type is read first.
			return Resolve(obj.GetType());
		}

		private static void InitMappings()
		{
			Mappings[typeof(Lohnmeldung)] = typeof(LohnMeldungenViewModel);
			Mappings[typeof(BvgLohnMeldung)] = typeof(BvgMeldungenViewModel);
			Mappings[typeof(BvgVorabgleichMeldung)] = typeof(BvgVorabgleichViewModel);
			Mappings[typeof(Einstellungen)] = typeof(EinstellungenViewModel);
			Mappings[typeof(InteropResult)] = typeof(InteropViewModel);
			Mappings[typeof(KontaktInfo)] = typeof(KontaktInfoViewModel);
			Mappings[typeof(DialogMessage)] = typeof(DialogMessageViewModel);
			Mappings[typeof(Results)] = typeof(ResultsViewModel);
		}
	}
}
