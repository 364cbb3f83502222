// Stand-in for Zenject's contexts, installers, factories and signals. The project context is one
// container for the whole run, kept across scene loads; each scene context is its child and goes
// with its scene, its signal handlers too.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
	public abstract class MonoInstaller : MonoBehaviour
	{
		public DiContainer Container { get; internal set; }
		public abstract void InstallBindings();
	}

	public abstract class MonoInstaller<TDerived> : MonoInstaller where TDerived : MonoInstaller<TDerived> { }

	public abstract class ScriptableObjectInstaller : ScriptableObject
	{
		public DiContainer Container { get; internal set; }
		public abstract void InstallBindings();
	}

	public abstract class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller where TDerived : ScriptableObjectInstaller<TDerived> { }

	public abstract class Context : MonoBehaviour
	{
		/// <summary>Installed in this order, the asset installers first.</summary>
		public List<ScriptableObjectInstaller> scriptableObjectInstallers = new List<ScriptableObjectInstaller>();
		public List<MonoInstaller> monoInstallers = new List<MonoInstaller>();

		public DiContainer Container { get; protected set; }
		List<ITickable> mTickables = new List<ITickable>();

		/// <summary>Each installer is injected just before its own InstallBindings.</summary>
		protected void InstallInstallers()
		{
			foreach (ScriptableObjectInstaller installer in scriptableObjectInstallers)
			{
				installer.Container = Container;
				Container.Inject(installer);
				installer.InstallBindings();
			}
			foreach (MonoInstaller installer in monoInstallers)
			{
				installer.Container = Container;
				Container.Inject(installer);
				installer.InstallBindings();
			}
		}

		/// <summary>Makes and initialises each bound IInitializable; each bound ITickable ticks every frame.</summary>
		protected void InitializeBindings()
		{
			foreach (IInitializable i in Container.ResolveAll<IInitializable>()) i.Initialize();
			mTickables = Container.ResolveAll<ITickable>();
		}

		void Update()
		{
			foreach (ITickable t in mTickables) t.Tick();
		}

		void OnDestroy()
		{
			if (Container != null) Container.Dispose();
		}
	}

	public class ProjectContext : Context
	{
		public static ProjectContext Instance { get; private set; }

		void Awake()
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
			Container = new DiContainer { DefaultParent = transform };
			InstallInstallers();
			InitializeBindings();
		}
	}

	/// <summary>Installs, then injects every script of its scene; initialises at Start.</summary>
	public class SceneContext : Context
	{
		void Awake()
		{
			Container = new DiContainer(ProjectContext.Instance == null ? null : ProjectContext.Instance.Container);
			InstallInstallers();
			foreach (GameObject root in Engine.RootsOf(gameObject.scene.name)) Container.InjectGameObject(root);
		}

		void Start()
		{
			InitializeBindings();
		}
	}

	public class Factory<TValue>
	{
		internal Func<TValue> mCreate;

		public virtual TValue Create() { return mCreate(); }
	}

	public class FactoryBinder<TValue, TFactory> where TFactory : Factory<TValue>
	{
		readonly DiContainer mContainer;
		Func<TValue> mCreate;

		internal FactoryBinder(DiContainer container)
		{
			mContainer = container;
			mCreate = () => container.Instantiate<TValue>();
			container.Add(typeof(TFactory), null, new Provider
			{
				single = true,
				create = () =>
				{
					var factory = container.Instantiate<TFactory>();
					factory.mCreate = () => mCreate();
					return factory;
				}
			});
		}

		/// <summary>Each Create makes a copy of the prefab, injected, and returns its TValue.</summary>
		public void FromComponentInNewPrefab(GameObject prefab)
		{
			mCreate = () => mContainer.InstantiatePrefab(prefab).GetComponentInChildren<TValue>();
		}
	}

	/// <summary>The handlers bound in the containers alive now, by signal type.</summary>
	internal static class SignalHandlers
	{
		static readonly List<KeyValuePair<Type, KeyValuePair<DiContainer, Action<object>>>> sHandlers = new List<KeyValuePair<Type, KeyValuePair<DiContainer, Action<object>>>>();

		public static void Add(Type signal, DiContainer owner, Action<object> handler)
		{
			sHandlers.Add(new KeyValuePair<Type, KeyValuePair<DiContainer, Action<object>>>(signal, new KeyValuePair<DiContainer, Action<object>>(owner, handler)));
		}

		public static void RemoveOwner(DiContainer owner) { sHandlers.RemoveAll(h => h.Value.Key == owner); }

		public static void Fire(Type signal, object param)
		{
			foreach (var h in sHandlers.Where(h => h.Key == signal && !h.Value.Key.mDisposed).ToList()) h.Value.Value(param);
		}
	}

	public abstract class Signal<TDerived> where TDerived : Signal<TDerived>
	{
		public void Fire() { SignalHandlers.Fire(typeof(TDerived), null); }
	}

	public abstract class Signal<TParam, TDerived> where TDerived : Signal<TParam, TDerived>
	{
		public void Fire(TParam p) { SignalHandlers.Fire(typeof(TDerived), p); }
	}

	public class SignalBinder<TSignal>
	{
		readonly DiContainer mContainer;
		internal SignalBinder(DiContainer container) { mContainer = container; }

		/// <summary>On each Fire, the method of the container's T is called.</summary>
		public SignalHandlerBinder To<T>(Func<T, Action> method)
		{
			SignalHandlers.Add(typeof(TSignal), mContainer, p => method(mContainer.Resolve<T>())());
			return new SignalHandlerBinder();
		}
	}

	public class SignalBinder<TParam, TSignal>
	{
		readonly DiContainer mContainer;
		internal SignalBinder(DiContainer container) { mContainer = container; }

		public SignalHandlerBinder To<T>(Action<T, TParam> method)
		{
			SignalHandlers.Add(typeof(TSignal), mContainer, p => method(mContainer.Resolve<T>(), (TParam)p));
			return new SignalHandlerBinder();
		}
	}

	public class SignalHandlerBinder
	{
		public void AsSingle() { }
	}
}
