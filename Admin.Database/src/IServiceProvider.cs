using System;

namespace Dalnolio.AntiVirus.Business.Admin.Database
{
    /// <summary>
    /// Opens the channels to one server and makes the calls on them; ServiceManager keeps one per
    /// server and hands it out reference counted (released by Dispose).
    /// </summary>
    internal interface IServiceProvider : IDisposable
    {
        bool Open(string server);

        void Close(bool forceAbort = false);

        TResult Invoke<TService, TResult>(string token, Func<TService, TResult> action);

        TResult Invoke<TService, TResult>(string token, Func<TService, TResult> action, bool isReAuth);

        void Invoke<TService>(string token, Action<TService> action);

        void ProviderShouldBeClosedAsSoonAsPossible();

        void IncrementRefCounter();
    }
}
