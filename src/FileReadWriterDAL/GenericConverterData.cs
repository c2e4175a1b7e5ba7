/*
 * Converts between a record string and an object of type T for any T that
 * DALFactory.DataAccess.GetGenericType maps to a reflected record type, and GenericData does the
 * parsing and formatting. Both directions log exceptions and return default(T) or null instead of
 * throwing.
 */
using System;
using Model;
using PRUtility;
using ModelInsideData;


namespace FileReadWriterDAL
{
    /// <summary>
    /// Generic для любого класса
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class GenericConverterData<T> : IDAL.IGenericData<T>
    {
        /// <summary>
        /// Получить объект данных из строки данных
        /// </summary>
        /// <returns>Объект данных</returns>
        public T GetGenericObject(string DATA)
        {
            if (!string.IsNullOrWhiteSpace(DATA))
            {
                GenericData GD = new GenericData();
                T GEN_OBJ = default(T);

                // When no type is mapped for T, default(T) is returned without logging.
                Type GenericType = DALFactory.DataAccess.GetGenericType<T>();
                if (GenericType == null)
                    return default(T);
                try
                {
                    // The tandem flag is always false on this path.
                    GEN_OBJ = GD.GET_OBJECT_DATA<T>(GenericType, DATA.ToCharArray(), false);
                }
                catch(Exception x)
                {
                    PRUtility.Helper.WriteLog(x.Message);
                }
                return GEN_OBJ;
            }
            return default(T);
        }

        public string GetDataFromGenericObject(T val)
        {
            try
            {
                Type GenericType = null;
                GenericType = DALFactory.DataAccess.GetGenericType<T>();

                GenericData gen = new GenericData();

                if (GenericType != null)
                {
                    // Formats with flag F, whereas DynamicMishudarMasof formats with N.
                    return gen.GetFromoGenericObject<T>(val, GenericType, @"F");
                }
            }
            catch (Exception x)
            {
                PRUtility.Helper.WriteLog(x.Message);
            }
            return null;
        }
    }
}
