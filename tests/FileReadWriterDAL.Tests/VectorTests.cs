using System;
using Model;
using ModelData;
using Xunit;

namespace FileReadWriterDAL.Tests
{
    public class VectorTests : TestFolder
    {
        [Fact]
        public void Vector_5_15_RoundTrip()
        {
            var DAL = new Vector_5_15();
            var V = new VectorInfo_5_15 { effective_date = new DateTime(2026, 12, 1), version = 42, description = "WINTER TABLES" };
            RoundTrip(V, R => DAL.WriteToVectorInfo_5_15(R, FP), () => DAL.GetVector_5_15(out _, FP), DAL.GetDataFromObject, D => DAL.GetObject(D));
        }
    }
}
