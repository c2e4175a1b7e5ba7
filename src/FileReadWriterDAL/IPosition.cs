/*
 * Declares an integer position property that can be read and set.
 */
namespace FileReadWriterDAL
{
    interface IPosition
    {
        int current_position { get; set; }
    }
}
