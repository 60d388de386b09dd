/*
 * Performance logging service contract that declares only disposal, through IDisposable.
 */
using System;

namespace Rendario.Applications.Common.Services.PerformanceLoggingService
{
    public interface IPerformanceLoggingService : IDisposable
    {
    }
}
