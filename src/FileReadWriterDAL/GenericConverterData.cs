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

                Type GenTpye = DALFactory.DataAccess.GetGenericType<T>();
                if (GenTpye == null)
                    return default(T);
                try
                {
                    GEN_OBJ = GD.GET_OBJECT_DATA<T>(GenTpye, DATA.ToCharArray(), false);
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
                    string send_str = gen.GetFromoGenericObject<T>(val, GenericType, @"F");
                    return send_str;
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
