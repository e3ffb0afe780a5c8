namespace LibFeedback
{
    /// <summary>
    /// One problem found by a check: the line it points at, its type and level, and the vertex,
    /// track and plate ids it concerns (-1 where an id does not apply).
    /// </summary>
    public class Error
    {
        /// <summary>
        /// Error types
        /// </summary>
        public enum error_type { EVE_NO_EVENT_NUMBER, EVE_NC_MUON_FOUND, SEG_TRACKTYPE_WRONG };
        /// <summary>
        /// Error levels
        /// </summary>
        public enum error_level { ERROR, WARNING };
        public Line line;           //line the error points at
        public error_type type;     //error type
        public error_level level;   //error level
        public int id_vertex;       //vertex ID or -1
        public int id_track;        //track ID or -1
        public int id_plate;        //plate ID or -1


        /// <summary>
        /// Error constructor.
        /// </summary>
        /// <param name="line">Line the error points at</param>
        /// <param name="type">Error type</param>
        /// <param name="level">Error level</param>
        /// <param name="id_vertex">Vertex ID or -1</param>
        /// <param name="id_track">Track ID or -1</param>
        /// <param name="id_plate">Plate ID or -1</param>
        public Error(Line line, error_type type, error_level level, int id_vertex, int id_track, int id_plate)
        {
            this.line = line;
            this.type = type;
            this.level = level;
            this.id_vertex = id_vertex;
            this.id_track = id_track;
            this.id_plate = id_plate;
        }
    }
}
