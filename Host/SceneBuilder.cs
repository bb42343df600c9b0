using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	/// <summary>What Unity loads from one scene file: its objects, their scripts and inspector fields.
	/// Each scene the Host knows is a subclass; prefabs it needs are registered once at start.</summary>
	public abstract class SceneBuilder
	{
		public abstract string Name { get; }
		/// <summary>Game seconds to run after the input, when the command line gives none.</summary>
		public virtual float DefaultSeconds { get { return 5f; } }
		public virtual void RegisterPrefabs() { }
		public abstract void Build();
		/// <summary>Scene-specific state a player would see, printed at the end.</summary>
		public virtual void Report(TextWriter w) { }

		public static SceneBuilder[] All()
		{
			return typeof(SceneBuilder).Assembly.GetTypes()
				.Where(t => t.IsSubclassOf(typeof(SceneBuilder)) && !t.IsAbstract)
				.Select(t => (SceneBuilder)Activator.CreateInstance(t)).ToArray();
		}
	}
}
