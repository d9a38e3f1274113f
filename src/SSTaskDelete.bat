@echo off
schtasks /Delete /F /TN "Quavilor Settings"
