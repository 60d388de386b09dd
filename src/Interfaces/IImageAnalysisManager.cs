/*
 * Image analysis manager contract that declares only disposal, through IDisposable.
 */
using System;

namespace Rendario.Applications.Perseus.Interfaces
{
    public interface IImageAnalysisManager : IDisposable
    {
    }
}
