@echo off
schtasks /Create /F /TN "Quavilor Settings" /TR "\"%~dp0QuavilorSettings.exe\"" /SC ONLOGON /RL HIGHEST
