using System.Collections.Generic;

namespace VOD
{
    /// <summary>A list request to a source: the path from the root to the folder wanted.</summary>
    public class VodRequestParams
    {
        public enum ESortType { None, Caption, Date }

        public List<VodNode> VodPath = new List<VodNode>();
        public ESortType SortType = ESortType.Caption;

        public VodNode LastItemInPathOrNull { get { return VodPath.Count == 0 ? null : VodPath[VodPath.Count - 1]; } }
    }

    /// <summary>The answer of a source: the nodes of a folder, or an error text.</summary>
    public class FilmsReceiverParams
    {
        public enum EListStep { Void, Source, Getting, HideNew, LastItemsAppended2 }

        public List<VodNode> VodPath;
        public List<VodNode> Nodes;
        public EListStep Step;
        /// <summary>Null when there is no error.</summary>
        public string Error;

        public FilmsReceiverParams(List<VodNode> path, List<VodNode> nodes, EListStep step)
        {
            VodPath = path;
            Nodes = nodes;
            Step = step;
        }
        public FilmsReceiverParams(List<VodNode> path, string error)
        {
            VodPath = path;
            Nodes = new List<VodNode>();
            Step = EListStep.Void;
            Error = error;
        }
    }

    public interface IVodSourceOwner
    {
        void IVodSourceOwner_FilesReceived(FilmsReceiverParams p);
        /// <summary>Details asked for with IVodSource_RequestDetails; errorOrNull on failure.</summary>
        void IVodSourceOwner_FileDetailsReceived(VodNode node, string errorOrNull);
    }

    /// <summary>A VOD catalogue.</summary>
    public interface IVodSource
    {
        string IVodSource_GetCaption();
        BaseTypes.DeviceID IVodSource_GetDeviceID();
        bool IVodSource_IsPossibleOpenByFilmID();
        void IVodSource_SetOwner(IVodSourceOwner owner);
        void IVodSource_RequestList(VodRequestParams req);
        /// <summary>False when the item has all its details already.</summary>
        bool IVodSource_RequestDetails(VodNode node);
    }

    /// <summary>Gets the pictures of items when their download ends.</summary>
    public interface IVodeBaseItemImageReceiver
    {
        void OnAsyncImageUpdate(string fname, bool bError);
    }
}
