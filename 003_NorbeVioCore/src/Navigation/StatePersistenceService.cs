/*
 * Saves and restores one object graph as a single JSON file in the app's state folder, finding the
 * path through the platform file-system service on each call. Type names are written for members
 * whose runtime type differs from the declared type. Shared and looping references are kept as
 * ids, so the graph reloads with the same shape. A missing file loads as null.
 */
using System;
using System.IO;
using NorbeVio.Core.Services.Device;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Xamarin.Forms;

namespace NorbeVio.Core.Navigation
{
	public interface IStatePersistenceService
	{
		void SaveState(object state);

		object LoadState(Type stateType);
	}

	/// <summary>
	/// Keeps the state as JSON with type names in a file of the app's data folder; objects are built
	/// through the contract resolver.
	/// </summary>
	public class StatePersistenceService : IStatePersistenceService
	{
		private const string StateDirectory = "state";
		private const string StateFileName = "NavigationState.json";

		private readonly JsonSerializerSettings _settings;

		public StatePersistenceService(IContractResolver contractResolver)
		{
			_settings = new JsonSerializerSettings
			{
				ContractResolver = contractResolver,
				TypeNameHandling = TypeNameHandling.Auto,
				PreserveReferencesHandling = PreserveReferencesHandling.Objects,
				ReferenceLoopHandling = ReferenceLoopHandling.Serialize
			};
		}

		private static string StateFilePath => DependencyService.Get<IFileSystemService>().GetFilePath(StateDirectory, StateFileName);

		public void SaveState(object state)
		{
			var json = JsonConvert.SerializeObject(state, _settings);
			// The state folder is created before writing, because File.WriteAllText does not
			// create missing folders.
			DependencyService.Get<IFileSystemService>().CreateDirectory(StateDirectory);
			File.WriteAllText(StateFilePath, json);
		}

		public object LoadState(Type stateType)
		{
			var path = StateFilePath;
			if (!File.Exists(path))
			{
				return null;
			}

			return JsonConvert.DeserializeObject(File.ReadAllText(path), stateType, _settings);
		}
	}
}
