/*
 * Event arguments for a request to restart the application, built from extra arguments.
 */
using System;
using System.Collections.Generic;

namespace Rendario.Applications.Perseus.App
{
    public class RestartRequestEventArgs : EventArgs
    {
        public RestartRequestEventArgs(List<string> additionalArguments)
        {
        }
    }
}
