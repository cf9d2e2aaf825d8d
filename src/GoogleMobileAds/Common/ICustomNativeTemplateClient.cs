/*
 * Contract for a loaded custom native template ad: read its assets by key and report clicks and
 * impressions.
 */
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    public interface ICustomNativeTemplateClient
    {
        String GetTemplateId();

        List<string> GetAvailableAssetNames();

        byte[] GetImageByteArray(String key);

        String GetText(String key);

        void PerformClick(String assetName);

        void RecordImpression();
    }
}
