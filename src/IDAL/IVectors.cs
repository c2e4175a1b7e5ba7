/*
 * Declares the DAL contracts for the vector record files, one interface per VectorInfo class in
 * Model; DataAccess has a type lookup for each of these classes. Each has a Get method that reads
 * from the optional folder FP and reports a problem through Err, a Write method that stores a
 * record and returns success, and a GetObject and GetDataFromObject pair that converts between a
 * data string and the record. IVector1, IVector_5_4 and IVector_5_6 add further variants; every
 * other interface has exactly these four members.
 */
using System;
using System.Text;
using Model;
using ModelInsideData;

namespace IDAL
{
    /// <summary>
    /// Reads and writes Vector1 records
    /// </summary>
    public interface IVector1
    {
        /// <summary>
        /// Unlike the other vector interfaces, reads and writes here take an extra int vector
        /// besides the folder, so the single VectorInfo1 shape is used with different vector
        /// numbers.
        /// </summary>
        VectorInfo1 GetVector1(int vector, out string Err, string FP = null);
        bool WriteToVector1(VectorInfo1 V1, int vector, string FP = null);
        /// <summary>
        /// WriteToVector2 takes the vector number but no folder.
        /// </summary>
        bool WriteToVector2(VectorInfo1 V1, int vector);
        VectorInfo1 GetObject(string DATA, bool IS_TANDEM = false);
        String GetDataFromObject(VectorInfo1 d);
        /// <summary>
        /// GET_VECTOR needs only the vector number; it has neither folder nor Err.
        /// </summary>
        VectorInfo1 GET_VECTOR(int vector);
    }

    /// <summary>
    /// Reads and writes Vector_5_4 records
    /// </summary>
    public interface IVector_5_4
    {
        VectorInfo_5_4 GetVector_5_4(out string Err, string FP = null);
        bool WriteToVector_5_4(VectorInfo_5_4 V4, string FP = null);
        VectorInfo_5_4 GetObject(string DATA, bool IS_TANDEM = false);
        string GetDataFromObject(VectorInfo_5_4 V4);
        /// <summary>
        /// WriteToVector_5_4x is a second writer with no folder argument.
        /// </summary>
        bool WriteToVector_5_4x(VectorInfo_5_4 V4);
    }

    /// <summary>
    /// Reads and writes Vector_5_6 records
    /// </summary>
    public interface IVector_5_6
    {
        VectorInfo_5_6 GetVector_5_6(out string Err, string FP = null);
        /// <summary>
        /// GetVector_5_6x has the same parameters as GetVector_5_6, so only the implementation
        /// tells them apart; WriteToVectorInfo_5_6x and WriteToVectorInfo_5_61x below are two more
        /// writers without a folder.
        /// </summary>
        VectorInfo_5_6 GetVector_5_6x(out string Err, string FP = null);
        bool WriteToVectorInfo_5_6(VectorInfo_5_6 V6, string FP = null);
        /// <summary>
        /// GetObject has DATA as its only input, so the caller supplies text it has already read.
        /// </summary>
        VectorInfo_5_6 GetObject(string DATA, bool IS_TANDEM = false);
        string GetDataFromObject(VectorInfo_5_6 V6);
        bool WriteToVectorInfo_5_6x(VectorInfo_5_6 V6);
        bool WriteToVectorInfo_5_61x(VectorInfo_5_6 V6);
    }

    /// <summary>
    /// Reads and writes Vector_5_11 records
    /// </summary>
    public interface IVector_5_11
    {
        /// <summary>
        /// String and string name the same type, System.String, so these signatures match the
        /// lower-case ones elsewhere.
        /// </summary>
        VectorInfo_5_11 GetVector_5_11(out String Err, String FP = null);
        bool WriteToVectorInfo_5_11(VectorInfo_5_11 V11, String FP = null);
        VectorInfo_5_11 GetObject(String DATA, bool IS_TANDEM = false);
        String GetDataFromObject(VectorInfo_5_11 d);
    }

    /// <summary>
    /// Reads and writes Vector_5_12 records
    /// </summary>
    public interface IVector_5_12
    {
        VectorInfo_5_12 GetVector_5_12(out String Err, String FP = null);
        bool WriteToVectorInfo_5_12(VectorInfo_5_12 V12, String FP = null);
        VectorInfo_5_12 GetObject(String DATA, bool IS_TANDEM = false);
        String GetDataFromObject(VectorInfo_5_12 d);
    }

    /// <summary>
    /// Reads and writes Vector_5_15 records
    /// </summary>
    public interface IVector_5_15
    {
        /// <summary>
        /// The example calls GetVector_5_15 and GetDataFromObject with these signatures on its
        /// Vector_5_15 object and prints Err when the result is null.
        /// </summary>
        Model.VectorInfo_5_15 GetVector_5_15(out string Err, string FP = null);
        bool WriteToVectorInfo_5_15(Model.VectorInfo_5_15 V15, string FP = null);
        Model.VectorInfo_5_15 GetObject(string DATA, bool IS_TANDEM = false);
        string GetDataFromObject(Model.VectorInfo_5_15 D);
    }

    /// <summary>
    /// Reads and writes Vector_5_18 records
    /// </summary>
    public interface IVector_5_18
    {
        /// <summary>
        /// From here on each interface repeats the same four members with only the record class and
        /// number changed.
        /// </summary>
        Model.VectorInfo_5_18 GetVector_5_18(out string Err, string FP = null);
        bool WriteToVectorInfo_5_18(Model.VectorInfo_5_18 V18, string FP = null);
        Model.VectorInfo_5_18 GetObject(string DATA, bool IS_TANDEM = false);
        string GetDataFromObject(Model.VectorInfo_5_18 D);
    }

    /// <summary>
    /// Reads and writes Vector_5_31 records
    /// </summary>
    public interface IVector_5_31
    {
        /// <summary>
        /// Err is an out parameter, so a caller must supply a string variable or the discard out _
        /// even when it only wants the record.
        /// </summary>
        Model.VectorInfo_5_31 GetVector_5_31(out string Err, string FP = null);
        bool WriteToVectorInfo_5_31(Model.VectorInfo_5_31 V31, string FP = null);
        Model.VectorInfo_5_31 GetObject(string DATA, bool IS_TANDEM = false);
        string GetDataFromObject(Model.VectorInfo_5_31 D);
    }

    /// <summary>
    /// Reads and writes Vector_5_34 records
    /// </summary>
    public interface IVector_5_34
    {
        Model.VectorInfo_5_34 GetVector_5_34(out string Err, string FP = null);
        bool WriteToVectorInfo_5_34(Model.VectorInfo_5_34 V34, string FP = null);
        Model.VectorInfo_5_34 GetObject(string DATA, bool IS_TANDEM = false);
        string GetDataFromObject(Model.VectorInfo_5_34 D);
    }

    /// <summary>
    /// Reads and writes Vector_5_41 records
    /// </summary>
    public interface IVector_5_41
    {
        VectorInfo_5_41 GetVector_5_41(out string Err, string FP = null);
        bool WriteToVectorInfo_5_41(VectorInfo_5_41 V41, string FP = null);
        VectorInfo_5_41 GetObject(string DATA, bool IS_TANDEM = false);
        string GetDataFromObject(VectorInfo_5_41 d);
    }

    /// <summary>
    /// Reads and writes Vector_5_44 records
    /// </summary>
    public interface IVector_5_44
    {
        VectorInfo_5_44 GetVector_5_44(out string Err, string FP = null);
        bool WriteToVectorInfo_5_44(VectorInfo_5_44 V44, string FP = null);
        VectorInfo_5_44 GetObject(string DATA, bool IS_TANDEM = false);
        string GetDataFromObject(VectorInfo_5_44 d);
    }

    /// <summary>
    /// Reads and writes Vector_5_64 records
    /// </summary>
    public interface IVector_5_64
    {
        VectorInfo_5_64 GetVector_5_64(out string Err, string FP = null);
        bool WriteToVectorInfo_5_64(VectorInfo_5_64 V64, string FP = null);
        VectorInfo_5_64 GetObject(string DATA, bool IS_TANDEM = false);
        string GetDataFromObject(VectorInfo_5_64 d);
    }

    /// <summary>
    /// Reads and writes Vector_5_80 records
    /// </summary>
    public interface IVector_5_80
    {
        VectorInfo_5_80 GetVector_5_80(out string Err, string FP = null);
        bool WriteToVectorInfo_5_80(VectorInfo_5_80 V80, string FP = null);
        VectorInfo_5_80 GetObject(string DATA, bool IS_TANDEM = false);
        string GetDataFromObject(VectorInfo_5_80 d);
    }

    /// <summary>
    /// Reads and writes Vector_5_81 records
    /// </summary>
    public interface IVector_5_81
    {
        VectorInfo_5_81 GetVector_5_81(out string Err, string FP = null);
        bool WriteToVectorInfo_5_81(VectorInfo_5_81 V81, string FP = null);
        VectorInfo_5_81 GetObject(string DATA, bool IS_TANDEM = false);
        string GetDataFromObject(VectorInfo_5_81 D);
    }

    /// <summary>
    /// Reads and writes Vector_5_82 records
    /// </summary>
    public interface IVector_5_82
    {
        VectorInfo_5_82 GetVector_5_82(out string Err, string FP = null);
        bool WriteToVectorInfo_5_82(VectorInfo_5_82 V82, string FP = null);
        VectorInfo_5_82 GetObject(string DATA, bool IS_TANDEM = false);
        string GetDataFromObject(VectorInfo_5_82 D);
    }

    /// <summary>
    /// Reads and writes Vector_5_83 records
    /// </summary>
    public interface IVector_5_83
    {
        /// <summary>
        /// The 5_81, 5_82 and 5_83 interfaces name the GetDataFromObject parameter D and most
        /// others d; the name does not matter to callers that pass it by position.
        /// </summary>
        VectorInfo_5_83 GetVector_5_83(out string Err, string FP = null);
        bool WriteToVectorInfo_5_83(VectorInfo_5_83 V83, string FP = null);
        VectorInfo_5_83 GetObject(string DATA, bool IS_TANDEM = false);
        string GetDataFromObject(VectorInfo_5_83 D);
    }

    /// <summary>
    /// Reads and writes Vector_5_90 records
    /// </summary>
    public interface IVector_5_90
    {
        /// <summary>
        /// Besides the VectorInfo_5_90 lookup, DataAccess offers GetTypeVector90Method1 and
        /// GetTypeVector90Method2, which return the Model.MethodFields1 and Model.MethodFields2
        /// types.
        /// </summary>
        VectorInfo_5_90 GetVector_5_90(out string Err, string FP = null);
        bool WriteToVectorInfo_5_90(VectorInfo_5_90 V90, string FP = null);
        /// <summary>
        /// As everywhere here, IS_TANDEM is optional and false when omitted.
        /// </summary>
        VectorInfo_5_90 GetObject(string DATA, bool IS_TANDEM = false);
        string GetDataFromObject(VectorInfo_5_90 d);
    }

    /// <summary>
    /// Reads and writes Vector_5_91 records
    /// </summary>
    public interface IVector_5_91
    {
        VectorInfo_5_91 GetVector_5_91(out string Err, string FP = null);
        bool WriteToVectorInfo_5_91(VectorInfo_5_91 V91, string FP = null);
        VectorInfo_5_91 GetObject(string DATA, bool IS_TANDEM = false);
        string GetDataFromObject(VectorInfo_5_91 d);
    }

    /// <summary>
    /// Reads and writes Vector_5_92 records
    /// </summary>
    public interface IVector_5_92
    {
        VectorInfo_5_92 GetVector_5_92(out string Err, string FP = null);
        bool WriteToVectorInfo_5_92(VectorInfo_5_92 V92, string FP = null);
        VectorInfo_5_92 GetObject(string DATA, bool IS_TANDEM = false);
        string GetDataFromObject(VectorInfo_5_92 d);
    }

    /// <summary>
    /// Reads and writes Vector_5_93 records
    /// </summary>
    public interface IVector_5_93
    {
        VectorInfo_5_93 GetVector_5_93(out string Err, string FP = null);
        bool WriteToVectorInfo_5_93(VectorInfo_5_93 V93, string FP = null);
        VectorInfo_5_93 GetObject(string DATA, bool IS_TANDEM = false);
        string GetDataFromObject(VectorInfo_5_93 d);
    }

    /// <summary>
    /// Reads and writes Vector_5_97 records
    /// </summary>
    public interface IVector_5_97
    {
        VectorInfo_5_97 GetVector_5_97(out string Err, string FP = null);
        /// <summary>
        /// Write methods here return only a bool and have no Err output, unlike the Get methods.
        /// </summary>
        bool WriteToVectorInfo_5_97(VectorInfo_5_97 V97, string FP = null);
        VectorInfo_5_97 GetObject(string DATA, bool IS_TANDEM = false);
        /// <summary>
        /// GetDataFromObject is the reverse of GetObject; the example prints its result as the text
        /// of a record.
        /// </summary>
        string GetDataFromObject(VectorInfo_5_97 d);
    }
}
