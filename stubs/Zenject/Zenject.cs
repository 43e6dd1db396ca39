// Stand-in for Zenject (dependency injection), not Zenject itself: the binding, resolving and injecting
// that the project's installers and GameManager use. AsSingle makes one instance per concrete type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    /// <summary>
    /// Fields only, unlike Zenject, where [Inject] also marks constructors, properties and methods.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class InjectAttribute : Attribute { }

    public class DiContainer
    {
        private readonly Dictionary<Type, Func<object>> bindings = new Dictionary<Type, Func<object>>();
        private readonly Dictionary<Type, object> singles = new Dictionary<Type, object>();

        public BindInfo Bind<TContract>() => new BindInfo(this, new[] { typeof(TContract) }, typeof(TContract));

        public BindInfo BindInterfacesAndSelfTo<T>() => new BindInfo(this, typeof(T).GetInterfaces().Append(typeof(T)).ToArray(), typeof(T));

        public object Resolve(Type contract)
        {
            if (!bindings.TryGetValue(contract, out Func<object> provider))
            {
                // Zenject reports an unresolvable type with a ZenjectException; this stub throws
                // InvalidOperationException instead.
                throw new InvalidOperationException("Unable to resolve '" + contract.Name + "'.");
            }
            return provider();
        }

        /// <summary>Fills every [Inject] field, the container itself included.</summary>
        public void Inject(object target)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(InjectAttribute)))
                    {
                        field.SetValue(target, field.FieldType == typeof(DiContainer) ? this : Resolve(field.FieldType));
                    }
                }
            }
        }

        internal void Add(Type contract, Func<object> provider) => bindings[contract] = provider;

        internal object Single(Type concrete)
        {
            if (!singles.TryGetValue(concrete, out object instance))
            {
                singles[concrete] = instance = Activator.CreateInstance(concrete);
                Inject(instance);
            }
            return instance;
        }
    }

    public class BindInfo
    {
        private readonly DiContainer container;
        private readonly Type[] contracts;
        private Type concrete;
        private Func<object> provider;

        internal BindInfo(DiContainer container, Type[] contracts, Type concrete)
        {
            this.container = container;
            this.contracts = contracts;
            this.concrete = concrete;
        }

        public BindInfo To<TConcrete>()
        {
            concrete = typeof(TConcrete);
            return this;
        }

        public BindInfo FromInstance(object instance)
        {
            provider = () => instance;
            return this;
        }

        /// <summary>
        /// Bindings are registered only here. Unlike Zenject, where a binding without a scope is
        /// transient, a binding that never reaches AsSingle resolves to nothing.
        /// </summary>
        public void AsSingle()
        {
            Func<object> resolve = provider ?? (() => container.Single(concrete));
            foreach (Type contract in contracts) container.Add(contract, resolve);
        }
    }

    public abstract class MonoInstaller : MonoBehaviour
    {
        [Inject]
        protected DiContainer Container;

        public abstract void InstallBindings();
    }

    public abstract class ScriptableObjectInstaller<TDerived> : ScriptableObject where TDerived : ScriptableObjectInstaller<TDerived>
    {
        [Inject]
        protected DiContainer Container;

        public abstract void InstallBindings();
    }
}
