/*
 * Declares a disposable discoverer that yields DaliDeviceInfo records, plus a DaliDeviceType enum
 * whose default value 0 is Undifined.
 */
using System;
using System.Collections.Generic;

namespace be.cyladex.dalitable.prototcol.Discoverer
{
    public interface IDaliDeviceDiscoverer : IDisposable
    {
        IEnumerable<DaliDeviceInfo> GetDaliDeviceInfos();
    }

    public enum DaliDeviceType
    {
        Undifined,
        TDS20620V2,
        TDS13621,
        DALI_ROUTER
    }
}
