// The enemy AI table (insAI): AI entries by incId, read once from InstanceOnce.config_insAI_Bytes.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AiInsController
{
    private static AiInsController _controller;

    private Dictionary<int, AiIns> aiInsConfig = new Dictionary<int, AiIns>();

    private AiInsController()
    {
        using (StreamReader sr = new StreamReader(new MemoryStream(InstanceOnce.St_Self.config_insAI_Bytes)))
        {
            string line;
            while ((line = sr.ReadLine()) != null)
            {
                try
                {
                    AiIns ins = fastJSON.JSON.Instance.ToObject<AiIns>(line);
                    // A repeated incId throws here and the line is logged.
                    aiInsConfig.Add(ins.incId, ins);
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex.ToString() + "\n" + line);
                }
            }
        }
    }

    public static AiInsController getInstance()
    {
        if (_controller == null)
        {
            _controller = new AiInsController();
        }
        return _controller;
    }

    /// <summary>
    /// Null for an unknown id.
    /// </summary>
    public AiIns getAiInsById(int incId)
    {
        AiIns ins = null;
        aiInsConfig.TryGetValue(incId, out ins);
        return ins;
    }
}
