/*
 * Looks up record classes by name in the assembly named Model so the DAL can work with them
 * through reflection. Each wrapper passes one fixed full type name to GetAssemblyType, which loads
 * the assembly, sets the caller's Type variable and returns the assembly. CreateType and
 * GetGenericType instead find a type by simple name or by the full name of a generic argument. No
 * state is kept between calls, so calls may come in any order.
 */
using System;
using System.Linq;
using System.Reflection;

namespace DALFactory
{
    /// <summary>
    /// Loads the assembly MODEL and hands back the record class of each file
    /// </summary>
    public static class DataAccess
    {
        /// <summary>
        /// Every lookup, including those for ModelInsideData types, loads this one assembly by its
        /// short name; Assembly.Load throws if it cannot be found.
        /// </summary>
        private static readonly string MODEL_ASSEMBLY = "Model";

        /// <summary>
        /// The ref parameter is only assigned, never read, so its incoming value does not matter;
        /// after CreateHeader(ref t), t holds Model.HeaderInfo, or null if the assembly has no such
        /// type, and the return value is the Model assembly.
        /// </summary>
        public static Assembly CreateHeader(ref Type T)
        {
            return GetAssemblyType("Model.HeaderInfo", out T);
        }

        public static Assembly CreateAssemblyHeaderClubs(ref Type T)
        {
            return GetAssemblyType("Model.HeaderClubsInfo", out T);
        }

        public static Assembly CreateDynamicMishudarMasof(ref Type T)
        {
            return GetAssemblyType("Model.DynamicMishudarMasofInfo", out T);
        }

        /// <summary>
        /// The vector wrappers differ only in the type name; VectorInfo1 has no 5_ part in its
        /// name, unlike the rest.
        /// </summary>
        public static Assembly GetAssemblyTypeVectorInfo1(ref Type T)
        {
            return GetAssemblyType("Model.VectorInfo1", out T);
        }

        public static Assembly GetAssemblyTypeVector4(ref Type T)
        {
            return GetAssemblyType("Model.VectorInfo_5_4", out T);
        }

        public static Assembly GetAssemblyTypeVector6(ref Type T)
        {
            return GetAssemblyType("Model.VectorInfo_5_6", out T);
        }

        public static Assembly GetAssemblyTypeVector11(ref Type T)
        {
            return GetAssemblyType("Model.VectorInfo_5_11", out T);
        }

        public static Assembly GetAssemblyTypeVector12(ref Type T)
        {
            return GetAssemblyType("Model.VectorInfo_5_12", out T);
        }

        public static Assembly GetAssemblyTypeVector15(ref Type T)
        {
            return GetAssemblyType("Model.VectorInfo_5_15", out T);
        }

        public static Assembly GetAssemblyTypeVector18(ref Type T)
        {
            return GetAssemblyType("Model.VectorInfo_5_18", out T);
        }

        public static Assembly GetAssemblyTypeVector31(ref Type T)
        {
            return GetAssemblyType("Model.VectorInfo_5_31", out T);
        }

        public static Assembly GetAssemblyTypeVector34(ref Type T)
        {
            return GetAssemblyType("Model.VectorInfo_5_34", out T);
        }

        public static Assembly GetAssemblyTypeVector41(ref Type T)
        {
            return GetAssemblyType("Model.VectorInfo_5_41", out T);
        }

        public static Assembly GetAssemblyTypeVector44(ref Type T)
        {
            return GetAssemblyType("Model.VectorInfo_5_44", out T);
        }

        public static Assembly GetAssemblyTypeVector64(ref Type T)
        {
            return GetAssemblyType("Model.VectorInfo_5_64", out T);
        }

        public static Assembly GetAssemblyTypeVector80(ref Type T)
        {
            return GetAssemblyType("Model.VectorInfo_5_80", out T);
        }

        public static Assembly GetAssemblyTypeVector81(ref Type T)
        {
            return GetAssemblyType("Model.VectorInfo_5_81", out T);
        }

        public static Assembly GetAssemblyTypeVector82(ref Type T)
        {
            return GetAssemblyType("Model.VectorInfo_5_82", out T);
        }

        public static Assembly GetAssemblyTypeVector83(ref Type T)
        {
            return GetAssemblyType("Model.VectorInfo_5_83", out T);
        }

        public static Assembly GetAssemblyTypeVector90(ref Type T)
        {
            return GetAssemblyType("Model.VectorInfo_5_90", out T);
        }

        public static Assembly GetAssemblyTypeVector91(ref Type T)
        {
            return GetAssemblyType("Model.VectorInfo_5_91", out T);
        }

        public static Assembly GetAssemblyTypeVector92(ref Type T)
        {
            return GetAssemblyType("Model.VectorInfo_5_92", out T);
        }

        public static Assembly GetAssemblyTypeVector93(ref Type T)
        {
            return GetAssemblyType("Model.VectorInfo_5_93", out T);
        }

        public static Assembly GetAssemblyTypeVector97(ref Type T)
        {
            return GetAssemblyType("Model.VectorInfo_5_97", out T);
        }

        /// <summary>
        /// These three names sit in the ModelInsideData namespace but are still resolved inside the
        /// Model assembly.
        /// </summary>
        public static Assembly GetAssemblyTypeDataInfo(ref Type T)
        {
            return GetAssemblyType("ModelInsideData.DataInfo", out T);
        }

        public static Assembly GetAssemblyTypeJENRInfo(ref Type T)
        {
            return GetAssemblyType("ModelInsideData.JENRInfo", out T);
        }

        public static Assembly GetAssemblyTypeStartInfo(ref Type T)
        {
            return GetAssemblyType("ModelInsideData.StartInfo", out T);
        }

        public static Assembly GetAssemblyTypeDownload_1802(ref Type T)
        {
            return GetAssemblyType("Model.DownloadInfo_1802", out T);
        }

        public static Assembly GetAssemblyTypeMesparMoadonCal(ref Type T)
        {
            return GetAssemblyType("Model.MesparMoadonCalInfo_3_6_4", out T);
        }

        public static Assembly GetAssemblyTypeMoadonLeumiCard(ref Type T)
        {
            return GetAssemblyType("Model.MoadonLeumiCardInfo_3_6_3", out T);
        }

        public static Assembly GetAssemblyTypeMuadonIsracart(ref Type T)
        {
            return GetAssemblyType("Model.MuadonIsracartInfo_3_6_1", out T);
        }

        public static Assembly GetAssemblyTypeParammClalim(ref Type T)
        {
            return GetAssemblyType("Model.ParammClalimInfo", out T);
        }

        public static Assembly GetAssemblyTypeTecrotCartPL(ref Type T)
        {
            return GetAssemblyType("Model.TecrotCartPLInfo_4_1", out T);
        }

        public static Assembly GetAssemblyTypeTecrotShitaOne(ref Type T)
        {
            return GetAssemblyType("Model.TecrotShitaOneInfo_4_3", out T);
        }

        public static Assembly GetAssemblyTypeTecrotShitaZero(ref Type T)
        {
            return GetAssemblyType("Model.TecrotShitaZeroInfo_4_2", out T);
        }

        public static Assembly GetAssemblyTypeTekrotCartTayar(ref Type T)
        {
            return GetAssemblyType("Model.TekrotCartTayarInfo_4_4", out T);
        }

        public static Assembly GetAssemblyTypeTkefimCal_6_2(ref Type T)
        {
            return GetAssemblyType("Model.TkefimCalInfo_6_2", out T);
        }

        public static Assembly GetAssemblyTypeTkefimFuture_6_3(ref Type T)
        {
            return GetAssemblyType("Model.TkefimFutureInfo_6_3", out T);
        }

        public static Assembly GetAssemblyTypeTkefimIsra_6_1(ref Type T)
        {
            return GetAssemblyType("Model.TkefimIsraInfo_6_1", out T);
        }

        /// <summary>
        /// Unlike the other wrappers, this one takes its Type as out, so callers need not
        /// initialise the variable first.
        /// </summary>
        public static Assembly GetAssemblyTypeParammSolekCartTayar(out Type T)
        {
            return GetAssemblyType("Model.ParammSolekCartTayarInfo", out T);
        }

        /// <summary>
        /// Returns the Type itself rather than the assembly, and null when Model.MethodFields1 is
        /// not in it.
        /// </summary>
        public static Type GetTypeVector90Method1()
        {
            return Assembly.Load(MODEL_ASSEMBLY).GetType("Model.MethodFields1");
        }

        /// <summary>
        /// Same lookup as above, for Model.MethodFields2.
        /// </summary>
        public static Type GetTypeVector90Method2()
        {
            return Assembly.Load(MODEL_ASSEMBLY).GetType("Model.MethodFields2");
        }

        //The record class of that name, as "TouristParams"
        public static Type CreateType(string NAME)
        {
            // Scans all types of the assembly and matches the simple name only, ignoring
            // namespace, so a name present in both Model and ModelInsideData yields whichever
            // GetTypes lists first; no match gives null. GetTypes throws
            // ReflectionTypeLoadException if some type cannot be loaded.
            return Assembly.Load(MODEL_ASSEMBLY).GetTypes().FirstOrDefault(T => T.Name == NAME);
        }

        //The record class T when it is one of MODEL, else null
        public static Type GetGenericType<T>()
        {
            // Matches on full name inside the Model assembly, so
            // GetGenericType<Model.HeaderInfo>() gives that class, while GetGenericType<string>()
            // gives null because System.String is not defined there.
            return Assembly.Load(MODEL_ASSEMBLY).GetType(typeof(T).FullName);
        }

        /// <summary>
        /// Shared worker for the wrappers above; the assembly is loaded on each call, and after the
        /// first time the runtime returns the already loaded assembly.
        /// </summary>
        private static Assembly GetAssemblyType(string TYPE_NAME, out Type T)
        {
            Assembly A = Assembly.Load(MODEL_ASSEMBLY);
            // Assembly.GetType with one argument returns null rather than throwing when the name
            // is missing, so callers must check T.
            T = A.GetType(TYPE_NAME);
            return A;
        }
    }
}
