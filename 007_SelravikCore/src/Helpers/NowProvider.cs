/*
 * Injectable sources for the current UTC time, new GUIDs and random numbers, built on DateTime,
 * DateTimeOffset, Guid and a single Random per provider. RandomProvider locks its Random on every
 * call, because Random is not safe for concurrent use.
 */
using System;
using Selravik.Core.Contracts.ServiceInterfaces;

namespace Selravik.Core.Helpers
{
    public class NowProvider : INowProvider
    {
        public DateTimeOffset GetUtcNow() => DateTimeOffset.UtcNow;

        public DateTime GetUtcNowWithoutOffset() => DateTime.UtcNow;
    }

    public class GuidHelper : IGuidHelper
    {
        public Guid NewGuid() => Guid.NewGuid();
    }

    public class RandomProvider : IRandomProvider
    {
        private readonly Random _random = new();

        public int GetRandomNumber(int minInclusive, int maxExclusive)
        {
            lock (_random)
            {
                return _random.Next(minInclusive, maxExclusive);
            }
        }
    }
}
