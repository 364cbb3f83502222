// Stand-in for the Zenject dependency-injection container: a small working container with the
// binding, injection, factory and signal calls the game's scripts make. What a container does not
// hold is looked up in its parent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter)]
	public class InjectAttribute : Attribute
	{
		public object Id { get; set; }
		public bool Optional { get; set; }
	}

	public interface IInitializable { void Initialize(); }

	public interface ITickable { void Tick(); }

	public class ZenjectException : Exception
	{
		public ZenjectException(string message) : base(message) { }
	}

	public class ZenjectSceneLoader { }

	/// <summary>Makes its value once (AsSingle) or at each resolve.</summary>
	internal class Provider
	{
		public Func<object> create;
		public bool single;
		object mInstance;
		bool mMade;

		public object Get()
		{
			if (!single) return create();
			if (!mMade)
			{
				mInstance = create();
				mMade = true;
			}
			return mInstance;
		}
	}

	public class DiContainer
	{
		readonly DiContainer mParent;
		readonly List<KeyValuePair<Type, object>> mKeys = new List<KeyValuePair<Type, object>>();
		readonly List<Provider> mProviders = new List<Provider>();
		internal bool mDisposed;

		/// <summary>Where the objects this container creates are placed; null for the scene's root.</summary>
		internal Transform DefaultParent;

		public DiContainer(DiContainer parent = null)
		{
			mParent = parent;
			Add(typeof(DiContainer), null, new Provider { create = () => this, single = true });
			Add(typeof(ZenjectSceneLoader), null, new Provider { create = () => new ZenjectSceneLoader(), single = true });
		}

		internal void Add(Type contract, object id, Provider provider)
		{
			mKeys.Add(new KeyValuePair<Type, object>(contract, id));
			mProviders.Add(provider);
		}

		internal void ChangeId(Provider provider, object id)
		{
			for (int i = 0; i < mProviders.Count; i++)
			{
				if (mProviders[i] == provider) mKeys[i] = new KeyValuePair<Type, object>(mKeys[i].Key, id);
			}
		}

		#region Bindings

		public BindingBuilder<T> Bind<T>() { return new BindingBuilder<T>(this, typeof(T), new[] { typeof(T) }); }

		public BindingBuilder<T> BindInterfacesTo<T>() { return new BindingBuilder<T>(this, typeof(T), typeof(T).GetInterfaces()); }

		public BindingBuilder<T> BindInterfacesAndSelfTo<T>()
		{
			return new BindingBuilder<T>(this, typeof(T), typeof(T).GetInterfaces().Concat(new[] { typeof(T) }).ToArray());
		}

		public BindingBuilder<T> BindInstance<T>(T instance) { return Bind<T>().FromInstance(instance); }

		public FactoryBinder<T, TFactory> BindFactory<T, TFactory>() where TFactory : Factory<T>
		{
			return new FactoryBinder<T, TFactory>(this);
		}

		public void DeclareSignal<TSignal>() { Bind<TSignal>().AsSingle(); }

		public SignalBinder<TSignal> BindSignal<TSignal>() { return new SignalBinder<TSignal>(this); }

		public SignalBinder<TParam, TSignal> BindSignal<TParam, TSignal>() { return new SignalBinder<TParam, TSignal>(this); }

		#endregion

		#region Resolving

		public T Resolve<T>() { return (T)Resolve(typeof(T), null, false); }

		public object Resolve(Type type, object id = null, bool optional = false)
		{
			for (DiContainer c = this; c != null; c = c.mParent)
			{
				for (int i = 0; i < c.mKeys.Count; i++)
				{
					// The first match, searching this container before its parents, is returned;
					// Zenject instead throws when one container holds more than one match for a
					// single resolve.
					if (c.mKeys[i].Key == type && Equals(c.mKeys[i].Value, id)) return c.mProviders[i].Get();
				}
			}
			if (optional) return null;
			throw new ZenjectException("Unable to resolve '" + type.Name + (id == null ? "" : "' with id '" + id) + "'.");
		}

		/// <summary>Every value this container itself binds to the type (its parent's are left out).</summary>
		public List<T> ResolveAll<T>()
		{
			var all = new List<T>();
			for (int i = 0; i < mKeys.Count; i++)
			{
				if (mKeys[i].Key == typeof(T))
				{
					var value = (T)mProviders[i].Get();
					if (!all.Contains(value)) all.Add(value);
				}
			}
			return all;
		}

		/// <summary>Fills the [Inject] fields, private and inherited ones too.</summary>
		public void Inject(object obj)
		{
			// Only fields are filled here; Zenject also injects [Inject] properties and calls
			// [Inject] methods.
			for (Type t = obj.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var inject = f.GetCustomAttribute<InjectAttribute>();
					if (inject != null) f.SetValue(obj, Resolve(f.FieldType, inject.Id, inject.Optional));
				}
			}
		}

		/// <summary>Makes the class through its constructor with the most parameters, then fills its fields.</summary>
		public object Instantiate(Type type)
		{
			ConstructorInfo ctor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
			object obj = ctor == null
				? Activator.CreateInstance(type, true)
				: ctor.Invoke(ctor.GetParameters().Select(p => Resolve(p.ParameterType, p.GetCustomAttribute<InjectAttribute>()?.Id)).ToArray());
			Inject(obj);
			return obj;
		}

		public T Instantiate<T>() { return (T)Instantiate(typeof(T)); }

		/// <summary>A copy of the prefab whose scripts are injected before they wake.</summary>
		public GameObject InstantiatePrefab(GameObject prefab)
		{
			GameObject go;
			using (Engine.DeferAwake())
			{
				go = UnityEngine.Object.Instantiate(prefab);
				if (DefaultParent != null) go.transform.SetParent(DefaultParent, false);
				InjectGameObject(go);
			}
			return go;
		}

		public GameObject InstantiatePrefabResource(string resourcePath)
		{
			var prefab = Resources.Load(resourcePath) as GameObject;
			if (prefab == null) throw new ZenjectException("Could not find prefab at resource location '" + resourcePath + "'.");
			return InstantiatePrefab(prefab);
		}

		public void InjectGameObject(GameObject go)
		{
			foreach (MonoBehaviour m in go.GetComponentsInChildren<MonoBehaviour>(true)) Inject(m);
		}

		internal Component NewComponentOnNewGameObject(Type type)
		{
			using (Engine.DeferAwake())
			{
				var go = new GameObject(type.Name);
				if (DefaultParent != null) go.transform.SetParent(DefaultParent, false);
				Component c = go.AddComponent(type);
				Inject(c);
				return c;
			}
		}

		/// <summary>The container goes with its context: its signal handlers stop.</summary>
		public void Dispose()
		{
			mDisposed = true;
			SignalHandlers.RemoveOwner(this);
		}

		#endregion
	}

	public class BindingBuilder<T>
	{
		readonly DiContainer mContainer;
		readonly Type mConcrete;
		readonly Provider mProvider = new Provider();

		internal BindingBuilder(DiContainer container, Type concrete, Type[] contracts)
		{
			mContainer = container;
			mConcrete = concrete;
			mProvider.create = () => container.Instantiate(concrete);
			foreach (Type contract in contracts) container.Add(contract, null, mProvider);
		}

		public BindingBuilder<T> WithId(object id)
		{
			mContainer.ChangeId(mProvider, id);
			return this;
		}

		public BindingBuilder<T> FromInstance(T instance)
		{
			mProvider.create = () => instance;
			mProvider.single = true;
			return this;
		}

		public BindingBuilder<T> FromComponentInNewPrefabResource(string resourcePath)
		{
			mProvider.create = () => mContainer.InstantiatePrefabResource(resourcePath).GetComponentInChildren<T>();
			return this;
		}

		public BindingBuilder<T> FromNewComponentOnNewGameObject()
		{
			mProvider.create = () => mContainer.NewComponentOnNewGameObject(mConcrete);
			return this;
		}

		public void AsSingle() { mProvider.single = true; }
	}
}
