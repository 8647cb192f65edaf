// Stand-in of the game API (namespaces Mafi, Mafi.Collections, Mafi.Localization): the basic
// values, logging, localization and the dependency resolver that the mod calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mafi
{
    public static class Log
    {
        public static void Info(string message) => Console.WriteLine("[Info] " + message);
        public static void Warning(string message) => Console.WriteLine("[Warning] " + message);
        public static void Error(string message) => Console.WriteLine("[Error] " + message);
    }

    public readonly struct Option<T>
    {
        public static Option<T> None => default;
    }

    /// <summary>A fixed-point number with 16 fractional bits.</summary>
    public readonly struct Fix32(int rawValue)
    {
        private const int OneRaw = 1 << 16;
        public static Fix32 FromDouble(double value) => new((int)Math.Round(value * OneRaw));
        public double ToDouble() => (double)rawValue / OneRaw;
    }

    /// <summary>A fraction, written as a percentage: 0.15 is "15%".</summary>
    public readonly struct Percent(Fix32 fraction)
    {
        public static Percent FromFix32(Fix32 fraction) => new(fraction);
        public override string ToString() => Math.Round(fraction.ToDouble() * 100, 2) + "%";
    }

    public enum RegistrationMode { AsSelf }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class GlobalDependencyAttribute(RegistrationMode mode, bool onlyInDebug, bool onlyInDevOnly) : Attribute;

    /// <summary>Hands out what the host registered, and builds classes from it.</summary>
    public sealed class DependencyResolver
    {
        private readonly Dictionary<Type, object> m_instances = new();

        public DependencyResolver Register<T>(T instance) where T : class
        {
            m_instances[typeof(T)] = instance;
            return this;
        }

        public T Resolve<T>() => (T)Resolve(typeof(T));

        /// <summary>Calls T's public constructor with resolved arguments.</summary>
        public T Instantiate<T>()
        {
            var ctor = typeof(T).GetConstructors().Single();
            return (T)ctor.Invoke(ctor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
        }

        private object Resolve(Type type) => m_instances.TryGetValue(type, out var instance)
            ? instance
            : throw new InvalidOperationException("Nothing registered for " + type.FullName);
    }

    public sealed class DependencyResolverBuilder;

    public readonly struct VersionSlim;
}

namespace Mafi.Collections
{
    public class Dict<TKey, TValue> : Dictionary<TKey, TValue>;
}

namespace Mafi.Localization
{
    public readonly struct LocStrFormatted(string value)
    {
        public string Value => value;
        public override string ToString() => value;
    }

    public sealed class LangInfo(string cultureInfoId)
    {
        public string CultureInfoId => cultureInfoId;
    }

    /// <summary>The host sets the game's language here.</summary>
    public static class LocalizationManager
    {
        public static LangInfo CurrentLangInfo { get; set; } = new("en");
    }
}
